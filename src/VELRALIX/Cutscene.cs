/*
 * Plays a cutscene's actions in order with a coroutine. Begin starts IBegin, which enables the
 * cutscene camera, starts each action and waits a frame at a time until that action sets ended.
 * When all actions have ended, it resets their started and ended flags, marks the cutscene as run
 * and disables the camera. AddCutsceneActionInstance adds a component of the chosen action type to
 * a holder object and stores it at the given slot of an action list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;
using VELRALIX.Cutscenes;

namespace VELRALIX {
    /// <summary>
    /// Plays its CutsceneActions one after another under the cutscene camera.
    /// </summary>
    public class Cutscene : BaseBehaviour {
        public TriggerModulesList triggerModule;
        public bool runOnce;
        bool hasRun;

        [Display(Seq.Third)]
        public List<CutsceneAction> cutsceneActions;

        /// <summary>
        /// Like CutScene, a cutscene counts as run only when it is meant to run once.
        /// </summary>
        public bool HasRunOnce() {
            return runOnce && hasRun;
        }

        public void Begin() {
            // Begin returns at once and the actions play out over later frames; each call starts a
            // separate IBegin, so two calls run two sequences side by side.
            StartCoroutine(IBegin());
        }

        IEnumerator IBegin() {
            CutsceneCamera.ii.Enable(this);
            foreach (CutsceneAction action in cutsceneActions) {
                action.Begin();
                while (!action.ended) {
                    yield return null;
                }
            }
            // The wait loop above skips any action already marked ended, so both flags are cleared
            // here to let the same actions wait properly on a later Begin.
            foreach (CutsceneAction action in cutsceneActions) {
                action.started = false;
                action.ended = false;
            }
            hasRun = true;
            CutsceneCamera.ii.Disable(this);
        }

        public static void AddCutsceneActionInstance(CutsceneActionsList type, GameObject holder, List<CutsceneAction> actions, int index) {
            Type actionType = null;
            switch (type) {
                case CutsceneActionsList.MoveTo:
                    actionType = typeof(CutsceneAction_MoveTo);
                    break;
                case CutsceneActionsList.DebugLog:
                    actionType = typeof(CutsceneAction_DebugLog);
                    break;
                case CutsceneActionsList.CombinedCutscene:
                    actionType = typeof(CutsceneAction_CombinedCutscene);
                    break;
            }
            actions[index] = (CutsceneAction)holder.AddComponent(actionType);
        }
    }
}
