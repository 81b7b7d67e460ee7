/*
 * Controls one on-screen character. It orders its sprites by height on screen, walks it along the
 * path WalkableArea finds, and flips it toward targets. It also types out speech letter by letter
 * while driving its head and body animators and those of its mirrors. Speech runs through Say,
 * ISay, then SaySomething, and each piece is held until the shared static skipSpeech turns true.
 * Walking runs through MoveTo, then MoveAlongPath, and StopWalking ends it early.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using VELRALIX.Cutscenes;

namespace VELRALIX {
    [ExecuteInEditMode]
    [DefineCategory("Animation")]
    [DefineCategory("ActorState")]
    [DefineCategory("Assignations")]
    public class Actor : BaseObject {
        public string actorName;

        //COMPONENTS
        [Category("Assignations")] public Text mainCamSpeechTextUI;
        [Category("Assignations")] public Transform conversationSpot;
        /// <summary>
        /// When set, Awake takes its closeUpText as the close-up speech target and Flip mirrors it;
        /// the CloseUp property needs it to switch cameras.
        /// </summary>
        [Category("Assignations")] public VELRALIX_CloseUpCam CloseUpCamera;
        [Category("Assignations")] public Text closeUpCamSpeechTextUI;
        /// <summary>
        /// The Text that speech is typed into; it starts as mainCamSpeechTextUI and CloseUp swaps
        /// it between the main and close-up targets.
        /// </summary>
        [Category("Assignations")] public Text speechTextUI;
        [Category("Assignations")] public SpriteRenderer bodySpriteRenderer;
        [Category("Assignations")] public SpriteRenderer headSpriteRenderer;
        /// <summary>
        /// Copies of this actor whose head and body animators get the same triggers, emotion and
        /// walking parameter; null entries are skipped.
        /// </summary>
        [Category("Assignations")] public List<ActorMirror> actorMirrors; 
        [Category("ActorState")] public Room CurrentRoom;
        [Category("Assignations")] public AudioSource audioSource;

        [Comment("Play a sound each time a new character is written")]
        [Category("Assignations")] public bool playSpeechSound;
        /// <summary>
        /// Read as the minimum (x) and maximum (y) of a random pitch chosen for each typed
        /// character.
        /// </summary>
        [VisibleWhen("playSpeechSound")]
        [vSlider(-3f,3f)]
        [Category("Assignations")]
        public Vector2 pitchVariation;

        //VARIABLES
        [Category("Animation")] public bool animateText;
        /// <summary>
        /// Hundredths of a second per typed character: the default 3 gives 0.03 s, so a
        /// 20-character piece takes about 0.6 s.
        /// </summary>
        [Category("Animation")] public float animatedTextSpeed;
        public string greetSpeech;
    
        [Category("ActorState")] public bool FACINGRIGHT, COLLIDING, ONHOSTSPOT, LOCKED;
        [Category("ActorState")] [Show] private bool _talking;
        /// <summary>
        /// Setting it also syncs the animators; WaitWhileTalking polls it, so the next SaySomething
        /// on this actor waits until the current one clears it.
        /// </summary>
        [Show]
        [Category("ActorState")]
        public bool TALKING {
            get { return _talking; }
            set {
                _talking = value; SyncWithAnimator(); }
        }
        private bool _walking;
        private Coroutine walkingRoutine;
        [Show]
        [Category("ActorState")]
        public bool WALKING {
            get { return _walking; }
            private set {
                _walking = value; SyncWithAnimator(); }
        }

        public ActorActions playerActions;

        /// <summary>
        /// Checked on each step by MoveAlongPath, which clears it when it stops; a value set while
        /// no walk runs stays until the next walk reads it.
        /// </summary>
        public bool stopWalking;
        /// <summary>
        /// Static, so one flag is shared by all actors: it cuts the typing of the current piece
        /// short, and it dismisses a fully typed piece.
        /// </summary>
        public static bool skipSpeech;
        private VELRALIX_Dialogue dialogComponent;

        //ANIMATION
        [Category("Animation")]
        public string animatorWalkingParameter;
        [Category("Animation")]
        public Animator bodyAnimator;
        [Category("Animation")]
        public Animator headAnimator;

        /// <summary>
        /// The emotion last applied by SetEmotion; Awake starts it at normal.
        /// </summary>
        [OnChanged(Call = "SetEmon")] ActorEmotions actorEmotion;

        private void Update() {
            UpdateOrderInLayer();
        }

        private void UpdateOrderInLayer() {
            if (bodySpriteRenderer != null) {
                // Lower on screen draws in front: y = 2.35 gives -23.5, truncated to -23, while y
                // = -1 gives 10.
                bodySpriteRenderer.sortingOrder = (int) (transform.position.y * -10);
            }
            if (headSpriteRenderer != null) {
                headSpriteRenderer.sortingOrder = (int) (transform.position.y * -10);
            }
        }
    
        //INIT
        void Reset() {
            animatedTextSpeed = 3f;
            animateText = true;
        }

        void Awake() {
            if (CloseUpCamera != null) {
                closeUpCamSpeechTextUI = CloseUpCamera.closeUpText;
            }
            if (mainCamSpeechTextUI == null) {
                Debug.LogError("The actor: " + actorName + " has no TEXT UI component attached. It will NOT Draw any text!");
            }
            speechTextUI = mainCamSpeechTextUI;
            dialogComponent = GetComponentInChildren<VELRALIX_Dialogue>();
            actorEmotion = ActorEmotions.normal;
        }

        public void Greet() {
            //check for cutscenes
            if (GetComponentInChildren<Cutscene>() != null) {
                Cutscene cutscene = GetComponentInChildren<Cutscene>();
                if (!cutscene.HasRunOnce() && cutscene.triggerModule == TriggerModulesList.Talk) {
                    cutscene.Begin();
                    return;
                }
            }
            if (dialogComponent == null) {
                Debug.LogError("There is no dialog Component for this actor, Aborting!"); return;
            }
            dialogComponent.Begin();
        }

        public void Say(string message) {
            StartCoroutine(ISay(message));
        }
    
        public IEnumerator ISay(string message) {

            // Clears any skip left over before formatting; BUSY, if set here, is released at the
            // end of SaySomething.
            skipSpeech = false;
            if (VELRALIX_GameOptions.ii.stopMovementWhenTalking) {
                VELRALIX_GameState.ii.BUSY = true; }
            message = Utilities.FormatMessage(message, VELRALIX_Player.ii.FocusedObject);
            yield return StartCoroutine(SaySomething(message));
        }

        IEnumerator SaySomething(string message) {
            yield return StartCoroutine(WaitWhileTalking());
            
            if (headAnimator)
            {
                // Clears triggers left pending from a previous speech so they do not fire at the
                // start of this one.
                headAnimator.ResetTrigger("StopTalking");
                headAnimator.ResetTrigger("StartTalking");
                headAnimator.ResetTrigger("ChangeState");
                foreach (var mirror in actorMirrors)
                {
                    if (mirror != null)
                    {
                        mirror.headAnimator.ResetTrigger("StopTalking");
                        mirror.headAnimator.ResetTrigger("StartTalking");
                        mirror.headAnimator.ResetTrigger("ChangeState");
                    }
                }
            }
        
            // The parser runs the game events embedded in each piece, to completion, before its
            // tags are stripped and any of its text appears.
            GameEventParser parser = new GameEventParser();
            skipSpeech = false;
        
            // Set once a suffix emotion is shown; it then stays set for later pieces, so the face
            // is not returned to normal at the end.
            bool keepSuffixEmotion = false;
            if (animateText) {
                string[] splittedText = Utilities.splitString(message);
                for (int i = 0; i < splittedText.Length; i++) {
                    yield return StartCoroutine(parser.IParseGameEvent(splittedText[i]));
                    string regex = @"(\<.*?\>)";
                    // Removes every tag between angle brackets, shortest match first: "<a>Hi<b>"
                    // becomes "Hi".
                    splittedText[i] = Regex.Replace(splittedText[i], regex, string.Empty);
                    skipSpeech = false;
                    TALKING = true;
                    VELRALIX_GameState.ii.SOMEONETALKING = true;
                
                    yield return new WaitForSeconds(0.1f);
                    // A piece that held only tags has already run its events, and is skipped after
                    // the 0.1 s pause.
                    if (String.IsNullOrEmpty(splittedText[i])) continue;
                    yield return new WaitForSeconds(0.1f);
                    // GetEmotions yields a prefix emotion applied now, a suffix emotion used after
                    // typing, and the formatted text that is actually typed.
                    Utilities.ActorEmotionMessage actorEmotion=Utilities.GetEmotions(splittedText[i]);
                    SetEmotion(actorEmotion.prefixEmotion);
                    splittedText [i]=actorEmotion.formattedMessage;
                    if (splittedText [i] == string.Empty || splittedText[i] == " ") {
                        Debug.Log("Nothing to say");
                    } else {
                        char[] splitedTextCharArray = splittedText [i].ToCharArray ();
                        if (headAnimator)
                        {
                            headAnimator.SetTrigger("StartTalking");
                            foreach (var mirror in actorMirrors)
                            {
                                if (mirror != null)
                                {
                                    mirror.headAnimator.SetTrigger("StartTalking");
                                }
                            }
                        }
                        // Typewriter loop: one character per step, appended to whatever the target
                        // Text holds; since speechTextUI is read each step, a CloseUp switch takes
                        // effect from the next character.
                        for (int x = 0; x < splitedTextCharArray.Length; x++) {
                            // A skip shows the whole piece at once and leaves the loop; the flag
                            // is cleared so it does not also dismiss the piece.
                            if (skipSpeech) {
                                skipSpeech = false;
                                speechTextUI.text = splittedText [i];
                                break;
                            }
                            speechTextUI.text = speechTextUI.text + splitedTextCharArray [x];
                            // Each character gets a random speech clip at a random pitch in the
                            // pitchVariation range.
                            if (audioSource != null && playSpeechSound) {
                                audioSource.clip = VELRALIX_Defaults.ii.GetRandomMaleSpeechAudio ();
                                audioSource.pitch=UnityEngine.Random.Range(pitchVariation.x, pitchVariation.y);
                                audioSource.Play ();
                            }
                            yield return new WaitForSeconds (this.animatedTextSpeed / 100);
                        
                        }
                        // Pieces shorter than 5 characters stay an extra second, e.g. "Hey.".
                        if (splitedTextCharArray.Length < 5) {
                            yield return new WaitForSeconds (1f);
                        }
                        if (headAnimator)
                        {
                            headAnimator.SetTrigger("StopTalking");
                            foreach (var mirror in actorMirrors)
                            {
                                if (mirror != null)
                                {
                                    mirror.headAnimator.SetTrigger("StopTalking");
                                }
                            }
                            // The suffix emotion is shown 0.5 s after StopTalking is triggered,
                            // and only when a head animator exists.
                            if (actorEmotion.suffixEmotion != ActorEmotions.normal) {
                                yield return new WaitForSeconds(0.5f);
                                SetEmotion(actorEmotion.suffixEmotion);
                                keepSuffixEmotion = true;
                            }
                        }
                        // The finished piece stays until the shared skipSpeech turns true, e.g.
                        // through SkipNextText(true).
                        while (!skipSpeech) {
                            yield return new WaitForSeconds (0.1f);
                        }
                        skipSpeech = false;
                        speechTextUI.text = string.Empty;
                    }
                }
            } 
            else {
                //if we don't want to animate the text
                string[] splittedText = Utilities.splitString (message);
                // Without animation each piece is shown whole for the time
                // Utilities.GetWordsPerSecond gives; no events are parsed, no tags stripped, and
                // no skip is awaited.
                for (int i = 0; i < splittedText.Length; i++) {
                    speechTextUI.text = splittedText [i];
                    yield return new WaitForSeconds (Utilities.GetWordsPerSecond (splittedText [i]));
                }
            }
            if (!keepSuffixEmotion) {
                SetEmotion(ActorEmotions.normal);
            }
            if (headAnimator)
            {
                headAnimator.ResetTrigger("StopTalking");
                headAnimator.ResetTrigger("StartTalking");
                headAnimator.ResetTrigger("ChangeState");
            }
            // Clearing TALKING releases any SaySomething of this actor waiting in
            // WaitWhileTalking; SOMEONETALKING and BUSY are then released for the rest of the
            // game.
            speechTextUI.text = string.Empty;
            TALKING = false;
            VELRALIX_GameState.ii.SOMEONETALKING = false;
            if (VELRALIX_GameOptions.ii.stopMovementWhenTalking) {
                VELRALIX_GameState.ii.BUSY = false; }

        }

        public IEnumerator MoveTo(Vector2 coordinates, float speed) {
            //face the cursor
            if (coordinates.x < this.transform.position.x && FACINGRIGHT) {
                Flip();
            }
            if (coordinates.x > this.transform.position.x && FACINGRIGHT == false) {
                Flip();
            }

            // Without a walkable grid the actor only turns, then the 0.1 s wait still runs.
            if (!RoomManager.ii.activeRoom.IsWalkable) {
                Debug.Log ("No grid Set Up, Aborting");
            } else {
                // FindPath stores its result in WalkableArea.ii.grid.path, which MoveAlongPath
                // reads as it goes.
                WalkableArea.ii.FindPath (this.transform.position, new Vector2 (coordinates.x,coordinates.y));
                if (WALKING) {
                    // A new walk while already walking stops the walk in progress, and only that,
                    // before starting the new path; speech goes on.
                    StopCoroutine (walkingRoutine);
                }
                LOCKED = true;
                WALKING = true;
                // Waits for the walk to finish; the routine is stored first so a later MoveTo can
                // stop it.
                yield return walkingRoutine = StartCoroutine (MoveAlongPath (this.transform.position, speed));
            }
            yield return new WaitForSeconds (0.1f);
        }

        IEnumerator MoveAlongPath(Vector2 startPosition, float speed) {
            Vector3 previousPosition = Vector3.zero;
            //we pass through all the path
            for (int i=0; i < WalkableArea.ii.grid.path.Count; i++) {
                float timer = 0f;
                // Each segment runs from startPosition to the next node with timer going 0 to 1 at
                // deltaTime × speed × 10, so its duration ignores distance: speed 0.5 makes each
                // node take about 0.2 s.
                while(timer <= 1f) {
                    if (stopWalking) {
                        break;
                    }
                    timer += Time.deltaTime * speed * 10;
                    Vector3 newPos = Vector3.Lerp(startPosition, WalkableArea.ii.grid.path[i].worldPosition, timer);
                    if (newPos == previousPosition) {
                        Debug.Log("Im Stuck");
                    }
                    transform.position = newPos;
                    previousPosition = newPos;
                    yield return new WaitForEndOfFrame();
                }

                // On a stop the flag is consumed and the actor stays where the last step put it.
                if (stopWalking) {
                    stopWalking=false;
                    break;
                }

                // Snaps exactly onto the node and starts the next segment from there.
                transform.position = WalkableArea.ii.grid.path[i].worldPosition;
                startPosition = WalkableArea.ii.grid.path[i].worldPosition;
            }

            //we finished the path
            yield return false;
            WALKING = false;
            LOCKED = false;

        }

        IEnumerator Wait(float waitTime) {
            yield return new WaitForSeconds(waitTime);
        }

        public void RenderSprites(bool condition) {
            if (bodySpriteRenderer != null) {
                bodySpriteRenderer.enabled = condition;
            }
            if (headSpriteRenderer != null) {
                headSpriteRenderer.enabled = condition;
            }
        }

        public void UseCloseUpCamera(bool useCam){
            CloseUp = useCam;
        }

        private bool _closeUp;
        /// <summary>
        /// Turning it on enables the close-up camera and routes speech to its text, off routes
        /// speech back to the main text; without a close-up camera it stays false and logs an
        /// error.
        /// </summary>
        [Show]
        public bool CloseUp {
            get { return _closeUp; }
            set {
                if (CloseUpCamera != null) {
                    CloseUpCamera.cam.enabled = value;
                    if (value) {
                        speechTextUI = closeUpCamSpeechTextUI;
                    }
                    if (!value) {
                        speechTextUI = mainCamSpeechTextUI;
                    }
                    _closeUp = value;
                }
                else {
                    _closeUp = false;
                    Debug.LogError("No close up camera defined for this actor: " + actorName);
                }
            }
        }

        /// <summary>
        /// Only raises the flag; MoveAlongPath ends the walk at its next step and clears it.
        /// </summary>
        public void StopWalking() {
            stopWalking = true;
        }

        Vector3 UpdateZAxis(Vector3 vector) {
            return new Vector3(vector.x, vector.y, vector.y);
        }

        /// <summary>
        /// Static: affects whichever actor is speaking, since every SaySomething reads the same
        /// flag.
        /// </summary>
        public static void SkipNextText(bool condition) {
            skipSpeech = condition;
        }

        public void Flip() {
            FACINGRIGHT = !FACINGRIGHT;
            Vector3 newScale = transform.localScale;
            // Mirrors the actor horizontally and gives the main speech text the same scale. This
            // needs mainCamSpeechTextUI to be set; a close-up camera, when there is one, flips too.
            newScale.x *= -1;
            this.transform.localScale = newScale;
            mainCamSpeechTextUI.transform.localScale = newScale;
            if (CloseUpCamera != null) {
                CloseUpCamera.Flip(FACINGRIGHT);
            }
        }

        //ANIMATION FUNCTIONS
        public void SyncWithAnimator() {
            if (!bodyAnimator) return;
            // Writes the walking parameter only when it differs from WALKING, then copies it to
            // each mirror's body animator; no talking parameter is passed here.
            bool animatorWalk = bodyAnimator.GetBool(animatorWalkingParameter);
            if (bodyAnimator && animatorWalk != WALKING) {
                bodyAnimator.SetBool(animatorWalkingParameter, WALKING);
                foreach (var mirror in actorMirrors)
                {
                    if (mirror != null)
                    {
                        mirror.bodyAnimator.SetBool(animatorWalkingParameter, WALKING);
                    }
                }
            }
        }
    
        [Show]
        public void SetEmotion(ActorEmotions emotion) {
            //In the VELRALIX_Defaults, create a new ActorEmotionAnimatorID entry with the ID from the animator state machine
            // Normal only resets a face that shows another emotion.
            if (emotion == ActorEmotions.normal && actorEmotion == ActorEmotions.normal) {
                return;
            }
            // No head animator: the call returns before actorEmotion is updated.
            if (!headAnimator) {
                return;
            }
            // An emotion missing from the Defaults table is still sent to the animators, but
            // actorEmotion keeps its old value.
            if (!VELRALIX_Defaults.ii.ActorEmotionAnimatorID.ContainsKey(emotion)) {
                Debug.LogWarning("I couldn't find The animation " + emotion + " \n Be sure to add it in [Defaults]. Using default.");
                headAnimator.SetTrigger("ChangeState");
                headAnimator.SetInteger("Emotion", Utilities.GetActorEmotionAnimatorID(emotion));
                foreach (var mirror in actorMirrors)
                {
                    if (mirror != null)
                    {
                        mirror.headAnimator.SetTrigger("ChangeState");
                        mirror.headAnimator.SetInteger("Emotion", Utilities.GetActorEmotionAnimatorID(emotion));
                    }
                }
                return;
            }
        
            // Asking for the current emotion again sends nothing to the animators.
            if (emotion!=actorEmotion) {
                actorEmotion = emotion;
                headAnimator.SetTrigger ("ChangeState");
                headAnimator.SetInteger ("Emotion", Utilities.GetActorEmotionAnimatorID (emotion));	
                foreach (var mirror in actorMirrors) {
                    if (mirror != null) {
                        mirror.headAnimator.SetTrigger ("ChangeState");
                        mirror.headAnimator.SetInteger ("Emotion", Utilities.GetActorEmotionAnimatorID (emotion));	
                    }
                }
            
                Debug.Log (actorName + " is now " + actorEmotion);
            }
        }

        public IEnumerator FaceObject(InteractiveObject obj) {
            //face the cursor
            if (obj.transform.position.x < this.transform.position.x && FACINGRIGHT) {
                Flip();
            }
            else if (obj.transform.position.x > this.transform.position.x && FACINGRIGHT == false) {
                Flip();
            }
            yield return new WaitForSeconds(0.1f);
        }

        public IEnumerator WaitWhileWalking() {
            // Polls every 0.1 s, so a caller resumes up to that long after the walk ends.
            while (WALKING) {
                yield return new WaitForSeconds(0.1f);
            }
        }
    
        public IEnumerator WaitWhileTalking() {
            while(TALKING) {
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

}
