/*
 * A game event that slides a GameObject in a straight line from its current position to
 * endPosition, using only x and y so z ends at 0. It then waits a tenth of a second and marks
 * itself done. With movementSpeed 0.5 the move takes about two seconds.
 */
using System.Collections;
using UnityEngine;
namespace VELRALIX
{
    public class MoveGameObjectTo : GameEvent
    {
        public GameObject gameObject;
        public float movementSpeed;
        float timer;
        public Transform endPosition;

        public override IEnumerator IExecute()
        {
            var startPosition = (Vector2)gameObject.transform.position;
            
            // timer starts again from 0, so running this event a second time moves the object too.
            timer = 0;
            // The last step can push timer past 1. Vector2.Lerp clamps its t, so the object lands
            // exactly on endPosition.
            while (timer <= 1)
            {
                timer += Time.deltaTime * movementSpeed;
                var newPos = (Vector3)Vector2.Lerp(startPosition, endPosition.position,timer);
                gameObject.transform.position = newPos;
              
                yield return new WaitForEndOfFrame();
            }

            yield return new WaitForSeconds(0.1f);
            isDone = true;
        }

        public override void Execute()
        {
        }
    }
}
