/*
 * Keeps the datalogs and private messages the player has received. While enabled it listens for
 * OnDatalogReceived and OnPMReceived. Each datalog is appended to dataLogList and gets a button in
 * the phablet GUI's left panel. Each private message is stored in Inbox under its username and
 * then its key.
 */
using System.Collections.Generic;
using UnityEngine;
using IOU;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;

namespace VELRALIX
{
    [DefineCategory("Assignations")]
    public class Phablet : BaseBehaviour
    {
        #region
        static Phablet _ii = null;

        public static Phablet ii
        {
            get
            {
                if (_ii == null)
                {
                    _ii = (Phablet)FindObjectOfType(typeof(Phablet));
                }

                return _ii;
            }
        }
        #endregion

        #region Inspector
        [Category("Assignations")]
        public PhabletGUI gui;

        public List<Datalog> dataLogList;

        [PerKey("HideHeader")]
        public PrivateMessagesDic Inbox;

        [System.Serializable]
        public class PrivateMessagesDic : SerializableDictionary<string, PrivateMessage> { }

        #endregion

        #region UNITY

        private void OnEnable()
        {
            
            Vexe.Runtime.Types.Message<OnPMReceived>.Add(AddPM);
            Vexe.Runtime.Types.Message<OnDatalogReceived>.Add(AddDataLog);
        }


        private void OnDisable()
        {
            
            Vexe.Runtime.Types.Message<OnPMReceived>.Remove(AddPM);
            Vexe.Runtime.Types.Message<OnDatalogReceived>.Remove(AddDataLog);
        }
        #endregion

        #region External Management
        public void AddDataLog(OnDatalogReceived e)
        {
            Datalog log = e.Datalog;
            // Nothing checks for duplicates: receiving the same datalog twice adds it, and its
            // button, twice.
            dataLogList.Add(log);
            gui.Datalogs.contentPanel.leftPanel.addDatalog(log);

            Debug.Log(log.ID + " added to the phablet datalog lists.");
          
        }

        void AddPM(OnPMReceived e)
        {
            // A new username first gets an empty PrivateMessage, so the lookups below always find
            // an entry.
            if(!Inbox.ContainsKey(e.Username))
            {
                Inbox.Add(e.Username, new PrivateMessage());
            }

            // If the key is already present, the stored message stays and the new one is dropped
            // with a warning, so the first text received for a key wins.
            if(Inbox[e.Username].ContainsKey(e.PMKey))
            {
                Debug.LogWarning("PM Already received : " + e.PMKey);
                return;
            }

            Inbox[e.Username][e.PMKey] = e.PM;
        }
        #endregion
    }
}
