/*
 * A debug panel that groups test actions by category: toggling the phablet, delivering a datalog
 * by index, sending private messages and updating quests. Each method only forwards its arguments
 * to the matching controller through its ii property. InventoryItems is listed under the Inventory
 * category.
 */
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;

namespace VELRALIX
{

    [DefineCategory("Inventory")]
    [DefineCategory("Social")]
    public class VELRALIXDebugConsole : BaseBehaviour
    {
        [Display((Seq)4)]
        [Category("Inventory")]
        public List<Inventory.InventorySlot> InventoryItems;

        [Category("Social")]
        [Show]
        public void TogglePhablet()
        {
            // The game-state flag decides the direction: the phablet closes if the flag says open,
            // and opens otherwise.
            if(VELRALIX_GameState.ii.PHABLET_OPEN)
            {
                PhabletGUI.ii.Close();
            } else
            {
                PhabletGUI.ii.Open();
            }
        }

        [Show]
        [Category("Social")]
        void ReceiveDatalog(int index)
        {
            // This uses the index overload, which picks by position in the loaded dictionary and
            // only logs a warning while the reader is open.
            DataLogController.ii.ReceiveDatalog(index);
        }

        [Show]
        [Category("Social")]
        void ReceivePM(string user, string pmKey)
        {
            PrivateMessagesController.ii.ReceivePM(user, pmKey);
        }

        [Category("Social")]
        [Show]
        void ReceivePM(string user, string pmKey, string pm)
        {
            PrivateMessagesController.ii.ReceivePM(user, pmKey, pm);
        }

        [Category("Quests")]
        [Show]
        void UpdateQuest(string quest, string property, string data)
        {
            QuestManager.ii.UpdateQuest(quest, property, data);
        }




        private void Awake()
        {
           
        }
    }

}
