/*
 * Cutscene action that logs debugText, waits waitTime seconds in a coroutine, and then sets ended
 * through End.
 */
using UnityEngine;
using System.Collections;

namespace VELRALIX.Cutscenes
{
public class CutsceneAction_DebugLog : CutsceneAction {
		
        public string debugText;
        public float waitTime;

        public override void Begin() {
            StartCoroutine(IBegin());
        }

        public override void End() {
            ended = true;
        }

        IEnumerator IBegin() {
            Debug.Log(debugText);
            yield return new WaitForSeconds(waitTime);
            End();
        }
    }
}
