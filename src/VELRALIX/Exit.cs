/*
 * Turns an object into a door between rooms. Using it posts an Exit event, fades the screen out,
 * and hands the actor to targetExit. The target's OnEntry places the actor in its own room, loads
 * that room and runs its entry events in order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vexe.Runtime.Types;

namespace VELRALIX {
    [RequireComponent(typeof(InteractiveObject))]
    public class Exit : Actions {
        [Comment("The door where this door leads to.")]
        public Exit targetExit;
        [Comment("The room this door belongs to.")]
        public Room room;
        [Category("Events")]
        [Comment("Events  to be executed On Entry")]
        [Display(Seq.Advanced | Seq.LineNumbers | Seq.PerItemRemove)]
        [Serialize]
        [Show]
        public List<GameEvent> onEntryEvents;
        /// <summary>
        /// Each enable looks for the owning Room among the parents, keeping the inspector value
        /// when none is found.
        /// </summary>
        public void OnEnable() {
            if(GetComponentInParent<Room>() != null) {
                room = GetComponentInParent<Room>();
            }
            interactiveObject = GetComponent<InteractiveObject>();
        }
        void Awake() {
            ActionID = ActorActions.Exit;
        }
        public override IEnumerator ExecuteAction() {
            // A missing target only logs and ends the action before the fade.
            if(targetExit == null) {
                Debug.LogError("No target Exit Defined");
                yield break;
            }

            interactiveObject.PostEvent(ActorActions.Exit);

            yield return StartCoroutine(VELRALIX_CameraEffects.ii.IFadeOut(4f));

            // Awaited in full, room load and entry events included, before the hotspot text is
            // cleared.
            yield return StartCoroutine(targetExit.OnEntry(Actor, 5f));

            VELRALIX_HotSpotsGUI.ii.HotspotText = string.Empty;
        }
        public IEnumerator OnEntry(Actor actor, float fadeSpeed = 5f) {
            // The actor is added at this exit before the room loads.
            room.AddActor(actor, this);
            yield return StartCoroutine(RoomManager.ii.ILoadRoom(room, fadeSpeed, false));
            Debug.Log("Entry");

            yield return new WaitForSeconds(0.1f);
            if(onEntryEvents != null && onEntryEvents.Count > 0) {
                // Events run one after another, each finishing before the next; null entries are
                // skipped.
                foreach(GameEvent _event in onEntryEvents) {
                    if(_event == null) continue;
                    yield return StartCoroutine(_event.IExecute());
                }
            }
        }
    }
}
