using UnityEngine;
using Vexe.Runtime.Types;
using System.Collections;
using System.Collections.Generic;

namespace VELRALIX {

    /// <summary>
    /// A class that holds a collection of events triggered by interactive objects.
    /// This class is not in use
    /// </summary>
    public class TriggeredEvents {
    }

    /// <summary>
    /// Base clase for Game Events
    /// </summary>
    [System.Serializable]
    public abstract class GameEvent {
        /// <summary>
        /// Completion flag that SimultaneousEvents polls to learn when a parallel event has
        /// finished.
        /// </summary>
        [Serialize]
        [Hide]
        public bool isDone { get; set; }

        [Serialize]
        [Hide]
        public ActorActions triggerAction;

        [Hide]
        [Serialize]
        public Actions callerAction;

        public bool Disable;

        /// <summary>
        /// Coroutine form, run on the cutscene controller. Most events do their work here and leave
        /// Execute empty.
        /// </summary>
        public abstract IEnumerator IExecute();

        /// <summary>
        /// Immediate form. Of the events here, only QuestUpdate and QuestEnd do work in it.
        /// </summary>
        public abstract void Execute();

    }

     /// <summary>
    /// An event to make an actor say something
    /// </summary>
    [System.Serializable]
    public class ActorSay : GameEvent {
        public Actor actor;
        [Paragraph]
        public string message;
        
        public override void Execute() {
        }

        public override IEnumerator IExecute()
        {
            // A null actor falls back to the player, and the field keeps the player on later runs.
            if (actor == null){
                actor = VELRALIX_Player.ii;
            }
            // Runs the speech on the cutscene controller and waits for it to finish before marking
            // done.
            yield return CutsceneController.ii.StartCoroutine(actor.ISay(message));

            this.isDone = true;
        }
    }


    /// <summary>
    /// An event that sets a trigger on an animator and waits for the animation to complete
    /// </summary>
    [System.Serializable]
    public class Animate : GameEvent {
        [Comment("The animator to be animated", true)]
        public Animator animator;

        [Comment("The Trigger that will be triggered on the specified animator.", true)]
        public string trigger;

        [Comment("The animation parameter (boolean) that is needed to be true in order to finish the event.", true)]
        public string completedCondition;

        public override void Execute() {
        }

        public override IEnumerator IExecute() {
            if (animator == null) {
                Debug.LogWarning("No animator set for ANIMATE Event. Aborting!");
                yield break;
            }
            // Fires the trigger, then polls completedCondition every 0.1 s. The animation must set
            // that bool for this loop to exit. A fixed 0.5 s pause follows.
            animator.SetTrigger(trigger);

            while (!animator.GetBool(completedCondition)) {
                yield return new WaitForSeconds(0.1f);
            }
            Debug.Log("Animate done");

            yield return new WaitForSeconds(0.5f);
            this.isDone = true;
        }

    }

    /// <summary>
    /// An event that fades-in the screen by a given ammount of seconds.
    /// </summary>
    [System.Serializable]
    public class FadeIn : GameEvent {
        public float fadeTime;

        public override void Execute() {
        }

        public override IEnumerator IExecute() {
            // Waits for the fade coroutine to complete before continuing.
            yield return CutsceneController.ii.StartCoroutine(VELRALIX_CameraEffects.ii.IFadeIn(fadeTime));
            Debug.Log("Fade Done");
            yield return new WaitForSeconds(0.01f);
            this.isDone = true;
        }
    }

    /// <summary>
    /// An event that fades-out the screen by a given ammount of seconds.
    /// </summary>
    [System.Serializable]
    public class FadeOut : GameEvent {
        public float fadeTime;

        public override void Execute() {
        }

        public override IEnumerator IExecute() {
            yield return CutsceneController.ii.StartCoroutine(VELRALIX_CameraEffects.ii.IFadeOut(fadeTime));
            Debug.Log("Fade Done");
            yield return new WaitForSeconds(0.01f);
            this.isDone = true;
        }
    }

    /// <summary>
    /// Starts a list of events at the same time and waits until all of them are done.
    /// </summary>
    [System.Serializable]
    public class SimultaneousEvents : GameEvent {
        public List<GameEvent> simultaneousEvents;

        /// <summary>
        /// Starts every child in the same frame, then awaits them in list order, polling each
        /// isDone every 0.5 s. Completion can therefore be noticed up to half a second late. A null
        /// or empty list finishes at once.
        /// </summary>
        public override IEnumerator IExecute() {
            if (simultaneousEvents != null && simultaneousEvents.Count > 0) {
                foreach(var ev in simultaneousEvents) {
                    // Cleared first, so a child done in an earlier run is waited for again.
                    ev.isDone = false;
                    CutsceneController.ii.StartCoroutine(ev.IExecute());
                }

                foreach (var ev in simultaneousEvents) {
                    while (!ev.isDone) {
                        yield return new WaitForSeconds(0.5f);
                    }
                }
                yield return new WaitForSeconds(0.1f);
            }
            this.isDone = true;
        }

        public override void Execute() {
        }
    }

    /// <summary>
    /// Update a provided Quest Property
    /// </summary>
    [System.Serializable]
    public class QuestUpdate : GameEvent {
        
        [Serialize]
        public string quest;

        [Serialize]
        public string property;

        [Serialize]
        public string value;

        /// <summary>
        /// Counts Execute calls on this instance. With runOnce, only the first call writes the
        /// property.
        /// </summary>
        int timesExecuted;
        public bool runOnce = true;

        /// <summary>
        /// Placeholder strings shown in the inspector until real quest and property names are
        /// entered.
        /// </summary>
        public QuestUpdate () {
            quest = "null";
            property = "null";
            value = "Value";
        }

        public override void Execute() {
            if (runOnce && timesExecuted>0) {
                return;
            }

            Quests.GetQuest(quest).Properties[property] = value;
            timesExecuted++;
            this.isDone = true;
        }

        public override IEnumerator IExecute() {
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Starts a given a quest
    /// </summary>
    [System.Serializable]
    public class QuestStart : GameEvent {
        public string quest;

        public QuestStart() {

        }

        public override void Execute() {
            // do nothing
        }

        public override IEnumerator IExecute() {
            // An unknown quest name is skipped without a message, and the event still reports
            // done.
            if (QuestManager.ii.GetQuest(this.quest) != null) {
                QuestManager.ii.GetQuest(this.quest).Start();
                
            }

            this.isDone = true;
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Ends a given quest
    /// </summary>
    [System.Serializable]
    public class QuestEnd : GameEvent {
        public string quest;

        public QuestEnd() {

        }
        public override void Execute() {
            // Ends the quest immediately. IExecute only waits and does not call this.
            Quests.GetQuest(quest).End();
            this.isDone = true;
        }

        public override IEnumerator IExecute() {
            yield return new WaitForSeconds(0.1f);
        }
    }



    /// <summary>
    /// Events for cutscenes
    /// </summary>
    [System.Serializable]
    public class CutScene : GameEvent {

        /// <summary>
        /// hasRun is set after every completed run, but HasRunOnce reports it only when runOnce is
        /// set.
        /// </summary>
        public bool hasRun;
        public bool runOnce;
        public List<CutSceneAction> Actions;

        public CutScene() {

        }
        
        /// <summary>
        /// Starts the cutscene using coroutines. Inmediately returns to the caller
        /// function
        /// </summary>
        [Show]
        public void Begin() {
            // Fire and forget: the caller is not blocked. Completion shows only through isDone and
            // hasRun.
            CutsceneController.ii.StartChildCoroutine(IExecute());
        }

        /// <summary>
        /// Enables the cutscene camera, then runs each action in order, waiting for each to finish,
        /// then resets everything through End. Actions must not be null here.
        /// </summary>
        public override IEnumerator IExecute() {

            // Cutscene start
            StartCutscene();

            foreach (var action in this.Actions) {
                yield return CutsceneController.ii.StartCoroutine(action.IBegin());
            }
            yield return new WaitForSeconds(0.1f);
            // End Cutscene
            End();
        }

        /// <summary>
        /// Restart's all actions to false so they can be played again
        /// </summary>
        public void End() {
            // Clearing started and ended lets the same actions play again on the next run.
            foreach (var a in Actions) {
                a.started = false;
                a.ended = false;
            }

            this.hasRun = true;
            StopCutscene();
            this.isDone = true;
        }

        public bool HasRunOnce() {
            if (this.runOnce) {
                return this.hasRun;
            }
            return false;
        }

        /// <summary>
        /// Enable and Disable are keyed by the same "Cutscene" string, so the two must stay in
        /// step.
        /// </summary>
        public static void StartCutscene() {
            CutsceneCamera.ii.Enable("Cutscene");
        }

        public static void StopCutscene() {
            CutsceneCamera.ii.Disable("Cutscene");
        }

        public override string ToString() {

            // Tolerates a null Actions list and reports 0 actions.
            int actions = 0;
            if (this.Actions != null) {
                actions = this.Actions.Count;
            }
            return "Cutscene - ("+ actions +" actions)";
        }

        public override void Execute() {
        }
    }

    [System.Serializable]
    public class PlayerSay : GameEvent {
        [Paragraph]
        public string message;

        public override void Execute() {
        }

        public override IEnumerator IExecute() {
            yield return CutsceneController.ii.StartCoroutine(VELRALIX_Player.ii.ISay(message));

            this.isDone = true;
        }
    }


    public class ActorVisibility : GameEvent {
        [Comment("Vhange actor's various visibility settings. If no actor specified, moves the player", true)]
        public Actor actor;

        public bool hideBody;
        public bool hideHead;

        [fSlider(1, 10)]
        public float zoom;
        public bool flip;

        

        public override IEnumerator IExecute() {
            if (actor == null) {
                actor = VELRALIX_Player.ii;
            }

            // zoom is the x scale to reach, whichever way the actor faces. When it is set and
            // differs from the current x scale, the whole scale is multiplied by zoom / x: scale 2
            // with zoom 3 becomes 3.
            float originalZoom = Mathf.Abs(actor.transform.localScale.x);


            SpriteRenderer actorBody = null;
            SpriteRenderer actorHead = null;

            if (actor.bodySpriteRenderer != null) {
                actorBody = actor.bodySpriteRenderer;
            }

            if (actor.headSpriteRenderer != null) {
                actorHead = actor.headSpriteRenderer;
            }


            // Each renderer is shown or hidden to match its flag. A missing renderer is left
            // untouched.
            if (hideHead == true && actorHead ) {
                actorHead.enabled = false;
            }else if (hideHead == false && actorHead  ) {
                actorHead.enabled = true;
            }


            if (hideBody == true && actorBody  ) {
                actorBody.enabled = false;
            } else if (hideBody == false && actorBody  ) {
                actorBody.enabled = true;
            }

            if (zoom != 0 && zoom != originalZoom) {
                actor.gameObject.transform.localScale = actor.gameObject.transform.localScale * (zoom / originalZoom);
            }

            
            yield return new WaitForSeconds(0.01f);
        }

        public override void Execute() {
        }
    }

    public class SpriteRendererVisibility : GameEvent {

        [Comment("Enable/Disable a Sprite Renderer visibility.", true)]
        public SpriteRenderer spriteRenderer;

        public bool enable;

        public override IEnumerator IExecute() {

            spriteRenderer.enabled = this.enable;
          

            yield return new WaitForSeconds(0.01f);
        }

        public override void Execute() {
        }
    }

    public class GameObjectVisibility : GameEvent {

        [Comment("Enable/Disable a gameObject visibility.", true)]
        public GameObject gameObject;

        public bool enable;
        
        public override IEnumerator IExecute() {

            // Deactivating the object also hides all of its children.
            gameObject.SetActive(this.enable);

            yield return new WaitForSeconds(0.01f);
        }

        public override void Execute() {
        }
    }

    /// <summary>
    /// An event to move actors to an exit
    /// </summary>
    [System.Serializable]
    public class MoveToRoom : GameEvent {
        [Comment("Moves an actor to the provided exit on a room. If no actor specified, moves the player", true)]
        public Actor actor;

        [Comment("The desired Exit to spawn the actor", true)]
        public Exit targetExit;

        [fSlider(0.01f, 10f)]
        public float fadeTime;

        

        public override void Execute() {
        }

        public override IEnumerator IExecute() {
            if (actor == null) {
                actor = VELRALIX_Player.ii;
            }

            // Without a target exit, this only logs a warning and the event carries on.
            if (targetExit != null) {
                yield return CutsceneController.ii.StartCoroutine(targetExit.OnEntry(actor, fadeTime));
            } else {
                Debug.LogWarning("[MoveToRoom] Event error, make sure you specified a target exit");
            }


            yield return new WaitForSeconds(0.01f);
            this.isDone = true;
        }
    }

    /// <summary>
    /// An event to move actors to an object's sweet spot
    /// </summary>
    [System.Serializable]
    public class MoveToObject : GameEvent {
        [Comment("Moves an actor to the objects sweetspot. If no actor specified, moves the player. \n", true)]
        public Actor actor;

        [Comment("The object where the actor should move. If null, use the object that this module belongs to \n",true)]
        public InteractiveObject Object;

        public override IEnumerator IExecute() {
            if (actor == null) {
                actor = VELRALIX_Player.ii;
            }

            if (this.Object != null) {
               // The actor walks at the player's speed. With no Object, it goes to the caller's own
               // sweet spot.
               yield return CutsceneController.ii.StartCoroutine(actor.MoveTo(this.Object.SweetSpot, VELRALIX_PlayerMovement.ii.movementSpeed));
            } else {
               yield return CutsceneController.ii.StartCoroutine(actor.MoveTo(this.callerAction.interactiveObject.SweetSpot, VELRALIX_PlayerMovement.ii.movementSpeed));
            }

            this.isDone = true;
            yield return new WaitForSeconds(0.01f);
        }

        public override void Execute() {
        }
    }


    /// <summary>
    /// An event to move actors to a transform
    /// </summary>
    [System.Serializable]
    public class MoveToTransform : GameEvent {
        [Comment("Moves an actor to the objects sweetspot. If no actor specified, moves the player. \n", true)]
        public Actor actor;

        [Comment("The Transform where the actor should move.", true)]
        public Transform _transform;

        public override IEnumerator IExecute() {
            if (actor == null) {
                actor = VELRALIX_Player.ii;
            }

            if (this._transform != null) {
                // Uses the player's movement speed whichever actor is moved.
                yield return CutsceneController.ii.StartCoroutine(actor.MoveTo(_transform.position, VELRALIX_PlayerMovement.ii.movementSpeed));
            } else {
                Debug.LogError("No transform defined in Action MoveTotranform. Abroting!");

            }

            this.isDone = true;
            yield return new WaitForSeconds(0.01f);
        }

        public override void Execute() {
        }
    }


    /// <summary>
    /// Zoom the closeup camera with the provided object and parameters
    /// </summary>
    [System.Serializable]
    public class CloseOn : GameEvent {

        public BaseObject Object;

        public ZoomType zoomType;

        [Comment("amoout to wait after zooming in", true)]
        public float waitTime;
        [Comment("If > 0, it will zoom progresivly while waiting for the wait time. a low value is recommended", true)]
        public float cinematicZoom;

        public override IEnumerator IExecute() {
            this.isDone = false;
            // The camera is centred on the object and its size set to half the object's height.
            // The height comes from sprite bounds, else the collider, else a child collider. A
            // height of 4 gives size 2; with none of these the size is 0.
            Camera c = CutsceneCamera.ii.GetComponent<Camera>();
            
            GameObject go = Object.gameObject ;

            // Captured before zooming so ZoomInOut can restore it. The size comes from the main
            // camera, not the cutscene camera.
            float _originalOrtoSize = Camera.main.orthographicSize;

            if (zoomType == ZoomType.ZoomIn || zoomType == ZoomType.ZoomInOut) {
                // Only x and y follow the object; the camera keeps its own z.
                c.transform.localPosition = new Vector3(go.transform.position.x, go.transform.position.y, c.transform.localPosition.z);

                float _osize = 0;
                if (go.GetComponent<SpriteRenderer>() != null) {
                    _osize = go.GetComponent<SpriteRenderer>().bounds.size.y / 2;
                } else if (go.GetComponent<Collider2D>() != null) {
                    _osize = go.GetComponent<Collider2D>().bounds.size.y / 2;
                } else if (go.GetComponentInChildren<Collider2D>() != null) {
                    _osize = go.GetComponentInChildren<Collider2D>().bounds.size.y / 2;
                }
                c.orthographicSize =_osize;


                // Each 0.01 s step shrinks the size by cinematicZoom / 100. With waitTime 1 and
                // cinematicZoom 0.5 that is 0.005 per step, about 0.5 over 100 steps. waitTime
                // itself is left as set, so the next run waits as long.
                float timeLeft = waitTime;
                while (timeLeft > 0) {
                    c.orthographicSize -= cinematicZoom / 100;
                    timeLeft -= 0.01f;
     
                    yield return new WaitForSeconds(0.01f);
                }
            }

            // For ZoomInOut after the wait, and for ZoomOut at once, the camera returns to the main
            // camera's position and original size.
            if (zoomType == ZoomType.ZoomInOut || zoomType == ZoomType.ZoomOut) {
                c.transform.position = Camera.main.transform.position;

                c.orthographicSize = _originalOrtoSize;
            }

            this.isDone = true;
            
        }

        public enum ZoomType {
            ZoomInOut,
            ZoomIn,
            ZoomOut
        }

        public override void Execute() {
        }

        private void FocusCameraOnGameObject(Camera c, GameObject go) {

        }

    }


    [System.Serializable]
    public class CameraMove : GameEvent {

        [Comment("Use this to specify coordinates instead of using interactive object transforms.", true)]
        public bool specifyCordinates;

        [Show]
        [VisibleWhen("!specifyCordinates")]
        [Comment("The Initial position, If null, use current camera position", true)]
        public InteractiveObject from;

        [VisibleWhen("!specifyCordinates")]
        [Comment("The destination position", true)]
        [Show]
        public InteractiveObject to;

        [Show]
        [VisibleWhen("specifyCordinates")]
        [BetterV2]
        [Comment("The Initial position, If null, use current camera position", true)]
        public Vector2 FromV2;
        
        [VisibleWhen("specifyCordinates")]
        [Show]
        [BetterV2]
        [Comment("The destination position", true)]
        public Vector2 ToV2;

        [Comment("The camera movement speed", true)]
        [fSlider(0, 10)]
        public float Speed;

        [Comment("The ammout of time (in seconds) to wait before going back to the initial position.", true)]
        [fSlider(0, 10)]
        public float WaitBeforeEnd;

        [Show]
        [Comment("if true, the animation will go back to its original state.", true)]
        public bool PingPong;
        [fSlider(0, 10)]
        [Comment("The ammout of time (in seconds) to wait before going back to the initial position.", true)]
        [VisibleWhen("PingPong")]
        public float WaitBeforePingPong;


        public override void Execute() {
        }

        public override IEnumerator IExecute() {
            Vector2 From = Vector2.zero;
            Transform MainCamTransform = Camera.main.transform;

            // With specifyCordinates the move goes from FromV2 to ToV2. Otherwise, without from,
            // it starts at the main camera's position, and to must be set.
            if (specifyCordinates) {
                From = FromV2;
            } else if (from == null) {
                From = MainCamTransform.position;
            } else {
                From = from.SweetSpot;
            }

            Vector2 To = specifyCordinates ? ToV2 : to.SweetSpot;




            // Only z is kept from the cutscene camera, so the 2D lerp does not change its depth.
            Vector3 DefaultPosition = CutsceneCamera.ii.cam.transform.position;

            float timer = 0f;
            // A Speed left at 0 moves at 1.
            float speed = Speed > 0 ? Speed : 1;

            // timer grows by speed per second, so a pass lasts about 1 / speed seconds; speed 2
            // gives 0.5 s. Lerp clamps at 1, so the last step lands on the end point.
            while (timer <= 1f) {
                timer += Time.deltaTime * speed;

                Vector3 newPos = Vector2.Lerp(From, To, timer);
                newPos.z = DefaultPosition.z;
                CutsceneCamera.ii.gameObject.transform.position = newPos;

                yield return new WaitForEndOfFrame();
            }

            // Returns along the same path after WaitBeforePingPong.
            if (PingPong) {
                yield return new WaitForSeconds(WaitBeforePingPong);
                timer = 0f;
                while (timer <= 1f) {
                    timer += Time.deltaTime * speed;

                    Vector3 newPos = Vector2.Lerp(To, From, timer);
                    newPos.z = DefaultPosition.z;
                    CutsceneCamera.ii.gameObject.transform.position = newPos;

                    yield return new WaitForEndOfFrame();
                }
            }

            // isDone is set before the WaitBeforeEnd pause, so parallel waiters see completion
            // before this coroutine ends.
            this.isDone = true;
            yield return new WaitForSeconds(WaitBeforeEnd);
        }




    }

    /// <summary>
    /// An event to shake a camera for and amoutn of seconds
    /// </summary>
    [System.Serializable]
    public class CameraShake : GameEvent {

        [Show]
        [Comment("Camera to apply the shaking. Uses the cutscene camera if null.", true)]
        public Camera CameraToShake;

        [Comment("How long the object should shake for.", true)]
        [fSlider(0, 60f)]
        public float shakeTime;

        private Vector3 originalPosition;
        private float defaultShakeTime;
        [fSlider(0, 10f)]
        [Comment("Amplitude of the shake. A larger value shakes the camera harder.", true)]
        public float shakeAmount = 0.7f;

        [fSlider(0, 10f)]
        [Comment("The rate at whcih the shake decreases.", true)]
        public float decreaseFactor = 1.0f;
        
        public override IEnumerator IExecute() {

            if (CameraToShake == null) {
                CameraToShake = CutsceneCamera.ii.cam;
            }

            // shakeTime counts down during the shake and is restored afterwards, so the next run
            // lasts as long.
            defaultShakeTime = shakeTime;

            originalPosition = CameraToShake.transform.position;

            while (shakeTime > 0) {
                // Each step jitters the camera around its original position by up to shakeAmount
                // in x and y.
                Vector2 rndPos = Random.insideUnitSphere * shakeAmount;
                CameraToShake.transform.position = originalPosition + (Vector3)rndPos;
                // decreaseFactor scales how fast the remaining shake time drains; each step drains
                // the 0.1 s it waits.
                shakeTime -= 0.1f * decreaseFactor;
                

                yield return new WaitForSeconds(0.1f);
            }

            shakeTime = defaultShakeTime;
            CameraToShake.transform.position = originalPosition;
            this.isDone = true;
        }

        public override void Execute() {
        }
    }

    [System.Serializable]
    public class Wait : GameEvent {
        [fSlider(0, 60)]
        public float time;

        public override IEnumerator IExecute() {

            yield return new WaitForSeconds(this.time);
            this.isDone = true;
        }

        public override void Execute() {
        }
    }


}
