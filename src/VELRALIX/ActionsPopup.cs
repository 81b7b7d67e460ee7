/*
 * Shows a context popup at the mouse with one button per action that the player's focused object
 * allows, and runs the chosen action through CharacterActions. Show fills buttons and
 * PopUpButtonsList index by index from the focused object's allowedActions, then moves the popup
 * to the cursor and enables the canvas. Hide switches every button and the canvas off again.
 * Pointer handlers swap each button's sprite among the idle, blink and clicked frames. Only one
 * blink coroutine runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;


namespace VELRALIX
{

    public class ActionsPopup : BetterBehaviour
    {
        #region BUTTON and GLOBAL
        /// <summary>
        /// Awake sets this to the first instance. Any later instance destroys its own GameObject,
        /// so only one popup is left.
        /// </summary>
        [Hide]
        public static ActionsPopup ii { get; private set; }
        public Canvas canvas;
        public Text Title;
        public Button[] buttons;

        /// <summary>
        /// Set by Show and cleared by Hide, and read through IsOpen.
        /// </summary>
        private bool isOpen;

        /// <summary>
        /// Entry i matches buttons[i]: GetButtonsToShow turns on button i and writes its action,
        /// label and sprites into entry i.
        /// </summary>
        public List<PopUpButtons> PopUpButtonsList;

        #endregion
      
        #region UNITY
        void Awake()
        {
            if (ii != null && ii != this)
            {
                Destroy(gameObject);
                return;
            }
            
            ii = this;

        }

        void Start()
        {
            // Hiding at start keeps the canvas and every button off until Show is called.
            Hide();
        }
        #endregion

        #region PUBLIC METHODS



        public void Show()
        {
            if (VELRALIX_Player.ii.WALKING)
                VELRALIX_Player.ii.StopWalking();

            GetButtonsToShow();

            // Only the x and y of the world-space mouse position are used. The popup keeps its own
            // z.
            var mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var uiPos = new Vector3(mousePos.x, mousePos.y, transform.position.z);
            transform.position = uiPos;
            isOpen = true;
            RenameTitle();
            canvas.enabled = true;
        }

        public void Hide()
        {
            // Every active button is turned off here. Show turns back on only as many buttons as
            // the focused object has actions, so a short list never shows leftover buttons from a
            // longer one.
            for (int i = 0; i < buttons.Length; i++)
            {
                if (buttons[i].isActiveAndEnabled)
                    buttons[i].gameObject.SetActive(false);
            }

            canvas.enabled = false;
            isOpen = false;
        }

        public void RenameTitle()
        {
            Title.text = VELRALIX_Player.ii.FocusedObject.Name;
        }

        public bool IsOpen()
        {
            return isOpen;
        }

        /// <summary>
        /// buttons and PopUpButtonsList are both indexed directly by action position, so each must
        /// hold at least as many entries as allowedActions. With three actions, buttons 0 to 2 are
        /// turned on, and each gets its action, the action's ToString label and its idle sprite.
        /// </summary>
        void GetButtonsToShow()
        {
            var actionsCount = VELRALIX_Player.ii.FocusedObject.allowedActions.Count;

            for (int i = 0; i < actionsCount; i++)
            {
                buttons[i].gameObject.SetActive(true);

                var btn = VELRALIX_Player.ii.FocusedObject.allowedActions[i];

                PopUpButtonsList[i].buttonAction = btn;
                PopUpButtonsList[i].buttonLabel = btn.ToString();
                PopUpButtonsList[i].Sprites = VELRALIX_Defaults.ii.GetActionUIButtonSprite(btn);
                PopUpButtonsList[i].buttonObject.image.sprite = PopUpButtonsList[i].Sprites.idle;
            }
        }

        /// <summary>
        /// btn is the index the UI button passes in. Examine and Use hide the popup before running
        /// the action. Open, Talk, Exit, Take and Combine run the action first and hide afterwards.
        /// Any other action only hides.
        /// </summary>
        public void GetClickedAction(int btn)
        {
            Actor.SkipNextText(false);
            var action = PopUpButtonsList[btn].buttonAction;

            if (action == ActorActions.Examine)
            {
                Hide();
                CharacterActions.Examine();

            }
            else if (action == ActorActions.Use)
            {
                Hide();
                CharacterActions.Use();
            }
            else if (action == ActorActions.Open)
            {
                CharacterActions.OpenClose();
                Hide();
            }
            else if (action == ActorActions.Talk)
            {                
                CharacterActions.Talk();                
                Hide();
            }
            else if (action == ActorActions.Exit)
            {
                CharacterActions.Exit();
                Hide();
            }
            else if (action == ActorActions.Take)
            {
                CharacterActions.Take();
                Hide();
            }
            else if (action == ActorActions.Combine)
            {
                CharacterActions.Combine();
                Hide();
            }
            else
            {
                Hide();
            }
        }

        public void OnButtonEnter(int btn)
        {
            // Stopping every coroutine on this component ends a blink still running on another
            // button, so only one button animates at a time.
            StopAllCoroutines();
            StartCoroutine(IAnimateButton(btn));
        }

        public void OnButtonExit(int btn)
        {
            // Stopping the blink and restoring idle leaves the button still once the pointer has
            // left.
            StopAllCoroutines();
            PopUpButtonsList[btn].buttonObject.image.sprite = PopUpButtonsList[btn].Sprites.idle;
        }

        public void OnButtonClicked(int btn)
        {
            StopAllCoroutines();
            PopUpButtonsList[btn].buttonObject.image.sprite = PopUpButtonsList[btn].Sprites.clicked;
        }

        #endregion

        #region IENUMERATORS
        /// <summary>
        /// This loop never ends on its own: it swaps frame1 and idle once a second until
        /// StopAllCoroutines runs in one of the pointer handlers.
        /// </summary>
        IEnumerator IAnimateButton(int btn)
        {
            while (true)
            {
                PopUpButtonsList[btn].buttonObject.image.sprite = PopUpButtonsList[btn].Sprites.frame1;
                yield return new WaitForSeconds(1f);
                PopUpButtonsList[btn].buttonObject.image.sprite = PopUpButtonsList[btn].Sprites.idle;
                yield return new WaitForSeconds(1f);
            }
        }
        #endregion

        #region INTERNAL BUTTON CLASS
        /// <summary>
        /// Holds the action shown on one popup button and the sprite set used for its idle, blink
        /// and clicked looks.
        /// </summary>
        public class PopUpButtons
        {
            public int buttonIndex;
            public Button buttonObject;
            public string buttonLabel;
            public VELRALIX_Defaults.UISpriteAnimations Sprites;
            public ActorActions buttonAction;
        }
        #endregion
    }
}
