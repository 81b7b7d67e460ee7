/*
 * Base component for an action on an interactive object: a subclass supplies ExecuteAction, and
 * Execute wraps it in a fixed sequence of coroutines. Execute first posts ActionID to the
 * InteractiveObject on the same GameObject. IExecute then enables the cutscene camera and raises
 * the PERFORMING_ACTION flag. It can walk the actor to the object's sweet spot, runs the before
 * events, and turns the player to face the object. It then runs the action and the after events,
 * restores the camera and clears the flag. Every step is awaited, so each one starts only after
 * the previous coroutine finishes.
 */
using System.Collections;
using System.Collections.Generic;
using Vexe.Runtime.Types;
using UnityEngine;

namespace VELRALIX
{
    [System.Serializable]
    [DefineCategory("Events", 2.1f, "MoveActorBeforeAction", "beforeActionEvents", "afterActionEvents")]
    [DefineCategory("Setup", 2f, "interactiveObject", "objectAnimator")]
    [ExecuteInEditMode]
    public abstract class Actions : BetterBehaviour
    {

        public InteractiveObject interactiveObject;
        BaseObject baseObject;
        public Animator objectAnimator;

        #region actor
        [Hide] public ActorActions ActionID;

        /// <summary>
        /// Backing field for Actor. When it is null, the player singleton stands in.
        /// </summary>
        private Actor _actor;

        [Category("Setup")]
        [Show, Comment("Who is performing the action. If undefinded, use the player", true)]
        public Actor Actor
        {
            get
            {
                // Falls back to VELRALIX_Player.ii whenever no actor is assigned, so setting Actor
                // to null makes the player the performer again.
                return _actor ?? VELRALIX_Player.ii;
            }

            set
            {
                _actor = value;
            }
        }

        /// <summary>
        /// Runs on every enable, and in the editor too because of ExecuteInEditMode. It replaces
        /// any inspector assignment with the components found on this same GameObject, and a field
        /// becomes null if its component is absent.
        /// </summary>
        void OnEnable()
        {
            interactiveObject = GetComponent<InteractiveObject>();
            objectAnimator = GetComponent<Animator>();
        }
        public void Execute()
        {
            // The event is posted only when an InteractiveObject was found; the action sequence
            // starts either way.
            if (interactiveObject)
            {
                
               interactiveObject.PostEvent(ActionID);
            }
            StartCoroutine(IExecute());
        }

        public void Execute(Actor actor)
        {
            // The assigned actor stays set, so a later parameterless Execute still uses it.
            this.Actor = actor;
            if (interactiveObject)
            {
                interactiveObject.PostEvent(ActionID);
            }
            StartCoroutine(IExecute());
        }

        #endregion
        #region Command Pattern

        [Comment("If true, the actor will move to the object sweet spot before executing the action.")]
        public bool MoveActorBeforeAction = true;

        #region Actions and Events
        [Show, Display(Seq.Eleven), Serialize, Comment("Events  to execute before the actual action.")]
        public List<GameEvent> beforeActionEvents;

        [Show, Display(Seq.Eleven), Serialize, Comment("Events  to after the actual action.")]
        public List<GameEvent> afterActionEvents;
        #endregion



        /// <summary>
        /// The flag is set before any movement and cleared only after the camera is restored. The
        /// whole sequence, events included, therefore counts as performing an action.
        /// </summary>
        public virtual IEnumerator IExecute()
        {
            CutsceneCamera.ii.Enable(this);

            VELRALIX_GameState.ii.PERFORMING_ACTION = true;
            // Movement is skipped in rooms that are not walkable, even when MoveActorBeforeAction
            // is true.
            if (MoveActorBeforeAction && RoomManager.ii.activeRoom.IsWalkable)
            {
                yield return StartCoroutine(IMoveBeforeUse());
            }

            yield return StartCoroutine(IExecuteBeforeActionEvents());
            // Turning is skipped in Cinematic and Puzzle rooms. The turn is done by
            // VELRALIX_Player.ii rather than by Actor.
            if (RoomManager.ii.activeRoom.roomType != RoomType.Cinematic && RoomManager.ii.activeRoom.roomType != RoomType.Puzzle)
            {
                yield return StartCoroutine(VELRALIX_Player.ii.FaceObject(interactiveObject));
            }
            yield return StartCoroutine(ExecuteAction());
            yield return StartCoroutine(IExecuteAfterActionEvents());

            print("acton ended");
            CutsceneCamera.ii.Disable(this);
            CutsceneCamera.ii.AlignWithMainCamera();

            VELRALIX_GameState.ii.PERFORMING_ACTION = false;
        }//end IExecute

        /// <summary>
        /// move actor to object's sweet spot
        /// </summary>
        /// <returns>The before use.</returns>
        public IEnumerator IMoveBeforeUse()
        {
            // The sweet spot is copied once, so the move targets where it was when this coroutine
            // started.
            Vector3 _sweetSpot = interactiveObject.SweetSpot;

            yield return StartCoroutine(Actor.MoveTo(_sweetSpot, VELRALIX_PlayerMovement.ii.movementSpeed));
        }//end IMoveBeforeUse

         /// <summary>
         /// move actor to the object's sweet spot; use the default movement speed
         /// </summary>
         /// <returns>The move to sweet spot.</returns>
        public IEnumerator IMoveToSweetSpot()
        {
            // Delegates to the overload, passing this action's own interactive object.
            yield return StartCoroutine(IMoveToSweetSpot(interactiveObject));
        }//end IMoveToSweetSpot

        //-------------------------------------------

        /// <summary>
        /// Move actor to the object's sweet spot
        /// </summary>
        /// <returns>The move to sweet spot.</returns>
        /// <param name="iObj">I object.</param>
        public IEnumerator IMoveToSweetSpot(InteractiveObject iObj)
        {
            Vector3 _sweetSpot = iObj.SweetSpot;


            yield return StartCoroutine(Actor.MoveTo(_sweetSpot, VELRALIX_PlayerMovement.ii.movementSpeed));


        }//end IMoveToSweetSpot
         //============================================




        public IEnumerator IMoveToTransform(Transform _transform)
        {
            // Only the transform's position at this moment is passed, so later moves of the
            // transform are not followed.
            yield return StartCoroutine(Actor.MoveTo(_transform.position, VELRALIX_PlayerMovement.ii.movementSpeed));
        }



        /// <summary>
        /// Events run in list order, each awaited before the next. Null entries and entries with
        /// Disable set are skipped without stopping the rest.
        /// </summary>
        public virtual IEnumerator IExecuteBeforeActionEvents()
        {
            if (beforeActionEvents.Count > 0)
            {
                foreach (GameEvent _event in beforeActionEvents)
                {
                    if (_event == null)
                    {
                        continue;
                    }

                    if (_event.Disable)
                    {
                        continue;
                    }
                    // Each event gets a reference back to the action that runs it before it
                    // executes.
                    _event.callerAction = this;

                    yield return StartCoroutine(_event.IExecute());
                }
            }
        }

        /// <summary>
        /// Follows the same rules as the before events: list order, nulls and disabled entries
        /// skipped, each one awaited.
        /// </summary>
        public virtual IEnumerator IExecuteAfterActionEvents()
        {
            if (afterActionEvents.Count > 0)
            {
                foreach (GameEvent _event in afterActionEvents)
                {
                    if (_event == null)
                    {
                        continue;
                    }
                    if (_event.Disable)
                    {
                        continue;
                    }

                    _event.callerAction = this;
                    yield return StartCoroutine(_event.IExecute());
                }
            }
        }



        //----------------------------------------
        public abstract IEnumerator ExecuteAction();


        #endregion
    }
}
