/*
 * Cutscene action that has one actor speak a line, waiting until that actor is not talking and the
 * game is not busy, both before and after the line. IBegin falls back to the player actor when
 * none is set and polls every 0.1 seconds. When CloseUP is set, it turns the actor's close-up
 * camera on before the line and off after it. IEnd only sets ended, and ToString builds the editor
 * label.
 */
using System.Collections;
using Vexe.Runtime.Types;

namespace VELRALIX.Cutscenes.Actions
{
    using UnityEngine;
    [System.Serializable]
    public class Say : CutSceneAction
    {

        public Actor actor;
        [Paragraph, Show]
        public string speech;
        public bool CloseUP;

        public override IEnumerator IBegin()
        {

            // The player singleton is stored in the field, so later runs of this action reuse it
            // without logging again.
            if(!actor)
            {
                actor = VELRALIX_Player.ii;
                Debug.LogError("No actor chosen to say, defaulting to Player Actor!");
            }

            while (actor.TALKING || VELRALIX_GameState.ii.BUSY)
            {
                yield return new WaitForSeconds(0.1f);
            }



            started = true;
            if (CloseUP)
            {


                actor.UseCloseUpCamera(true);
            }

            actor.Say(speech);
            Debug.Log(speech);

            // Waiting for the line to finish means the close-up is released only after the speech
            // is done.
            while (actor.TALKING || VELRALIX_GameState.ii.BUSY)
            {
                yield return new WaitForSeconds(0.1f);
            }

            if (CloseUP)
            {
                actor.UseCloseUpCamera(false);
            }




        }

        public override IEnumerator IEnd()
        {
            ended = true;
            yield return new WaitForSeconds(0.1f);

        }

        bool hasActor()
        {
            if (actor != null)
            {
                return true;
            }


            return false;
        }

        
        public override string ToString()
        {
            if(this.actor!= null)
            {
                string actorString = this.actor.actorName ?? "DefaultActor";
                // A null speech shows the same fallback text as a null actor name.
                string speechString = speech ?? "DefaultActor";
                return "Say: " + "(" +speechString +")"+ " - " + actorString;
            }
            else
            {
                return "Say Something";
            }
            
        }
    }
}
