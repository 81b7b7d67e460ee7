/*
 * Gives the game's objects PostEvent, which posts an OnInteractiveObjectAction message carrying
 * the action and this object, only while GenerateEvents is on.
 */
using Vexe.Runtime.Types;

namespace VELRALIX {
    [DefineCategory("Status", "Events","Setup")]
    public class BaseObject : BaseBehaviour {
        [Comment("If true, this object will generate events after each action (use, examine, talk) these events can then be used to trigger an anything (update a quest for example)")]
        [Category("Setup")]
        [Show]
        public bool GenerateEvents;
        public void PostEvent(ActorActions action) {
            if (GenerateEvents) {
                Message.Post(new OnInteractiveObjectAction(action, this));
            }
        }
    }
}
