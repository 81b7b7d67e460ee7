/*
 * Cutscene action that moves an actor to a 2D point and ends when the actor's move coroutine
 * completes. Begin fills in defaults first. A DestinationTransform that is set replaces
 * Destination with its x and y. A speed of zero takes the player movement speed.
 */
using UnityEngine;
using System.Collections;
using Vexe.Runtime.Types;

namespace VELRALIX.Cutscenes {
    public class CutsceneAction_MoveTo : CutsceneAction {
       
        [Show]
        public VELRALIX.Actor actor;
        public Vector2 Destination;
        [Show]
        public Transform DestinationTransform;
        
        [Show]
        public float speed;

        /// <summary>
        /// Unity calls Reset when the component is added or reset in the editor, which makes the
        /// player the default actor.
        /// </summary>
        public void Reset()
        {
            actor = VELRALIX_Player.ii;
            
        }


        public override void Begin()
        {

            SetDefaults();
            StartCoroutine(IBegin());
            
            
        }

        public override void End()
        {

            ended = true;
        }

        IEnumerator IBegin()
        {
            started = true;
             
            // Yielding on the nested coroutine holds End back until the actor's MoveTo finishes.
            yield return StartCoroutine(actor.MoveTo(Destination, speed));
            
            End();
            yield break;

        }

        void SetDefaults()
        {
            if(DestinationTransform!= null)
            Destination = new Vector2(DestinationTransform.position.x, DestinationTransform.position.y);


            if(speed == 0)
            {
                speed =  VELRALIX_PlayerMovement.ii.movementSpeed;
            }

        }


    }       


}
