/*
 * Cutscene action that starts a list of child actions together and finishes once all of them have
 * ended. Inspector buttons call AddAction and DeleteAction to create or remove action components
 * on a child holder GameObject tracked in CutscenesActionsHolder. ShowInHierarchy toggles whether
 * that holder is visible in the hierarchy. Begin runs IBegin, which starts every listed action and
 * then polls each one in turn every half second. End resets the children's started and ended flags
 * so the group can run again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
namespace VELRALIX.Cutscenes { 

    [DefineCategory("Setup")]
    public class CutsceneAction_CombinedCutscene : CutsceneAction {

        private bool hasRun = false;
        GameObject CutscenesActionsHolder;

        [Button("ShowInHierarchy", "Show/Hide Child"), Show]
        private CutsceneActionsList ActionToAdd;

        [Display(Seq.Third)]
        [Button("AddAction", "Add"),
        Button("DeleteAction", "-"), Inline, PerItem]
        public List<CutsceneAction> combinedActions;

        [Hide,Category("Setup")]
        public void AddAction(CutsceneAction action, int index)
        {
            // None means no action type is selected, so nothing is added.
            if (ActionToAdd == CutsceneActionsList.None)
            {
                Debug.LogWarning("Nothing is Added, make sure to selecet an  *Action To Add*  on top of the cutscene Component");
                return;
            }

            // Child actions live on a child GameObject. An existing CutsceneAction on a child, not
            // on this object, marks that holder for reuse; otherwise a new holder is created and
            // parented here.
            var childAction = System.Array.Find(GetComponentsInChildren<CutsceneAction>(), a => a.gameObject != gameObject);
            if (!childAction)
            {
                 CutscenesActionsHolder = new GameObject("Cutscenes Actions");
                 CutscenesActionsHolder.transform.parent = gameObject.transform;
            }
            else
                CutscenesActionsHolder = childAction.gameObject;

            // A slot that is already filled is left as it is, so the delete button must clear it
            // first.
            if (combinedActions[index] != null)
            {
                Debug.LogWarning("Please remove Item First (This message is to avoid mistakes)"); 
                return;
            }

            Cutscene.AddCutsceneActionInstance(ActionToAdd, CutscenesActionsHolder, combinedActions, index);

        }



        /// <summary>
        /// The first press on a filled slot destroys its component and nulls the slot, and also
        /// destroys the holder GameObject once no CutsceneAction remains on it. A second press on
        /// the now-empty slot removes the entry from the list.
        /// </summary>
        void DeleteAction(CutsceneAction action, int index)
        {
            if (combinedActions[index] != null)
            {
                CutscenesActionsHolder = action.gameObject;
                combinedActions[index] = null;
                DestroyImmediate(action);
            
            if(CutscenesActionsHolder.GetComponent<CutsceneAction>() == null)
            {
                    DestroyImmediate(CutscenesActionsHolder);
                    CutscenesActionsHolder = null;
            }
                return;
            }

            if (combinedActions[index] == null)
            {
                combinedActions.RemoveAt(index);
                return;
            }

        }

        void ShowInHierarchy(CutsceneActionsList ignore)
        {
            if (CutscenesActionsHolder != null)
            {
                // XOR flips only the HideInHierarchy bit, so each press toggles visibility and
                // keeps the other flags.
                CutscenesActionsHolder.hideFlags ^= HideFlags.HideInHierarchy;

                
                var test = new GameObject("GameObject");
                DestroyImmediate(test);
                return;
            }
        }
        public void Start() {      
        }
        public override void Begin() {
            // The coroutine is started by its name, so renaming IBegin breaks this call without a
            // compile error.
            StartCoroutine("IBegin");
        }

        public override void End() {
            // Clearing the children's flags lets the same child actions be started and waited on
            // again in a later run.
            foreach (var cutsceneAction in combinedActions)
            {
                cutsceneAction.started = false;
                cutsceneAction.ended = false;
            }
            this.ended = true;
        }

        IEnumerator IBegin()
        {
            started = true;

            foreach (var cutsceneAction in combinedActions)
            {
                cutsceneAction.Begin();
            }

            foreach (var cutsceneAction in combinedActions)
            {
                // Actions are checked in list order, and End runs only after every one has set
                // ended.
                while (!cutsceneAction.ended)
                {
                    
                    print(cutsceneAction.name + "not ended YET"); 
                    yield return new WaitForSeconds(0.5f);
                }
            }

            End();

            yield break;

        }
    } 
}
