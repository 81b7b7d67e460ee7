/*
 * Controls the phablet screen. It shows one content category at a time and fades the whole canvas
 * in and out. Start shows the login category and wires the four menu buttons to switch category;
 * the inspector's Paginate buttons do the same. Open and Close drive a four-state machine through
 * coroutines: Open only proceeds from closed and Close only from open, so calls made during a fade
 * are ignored. Opening sets a global game-state flag, enables the canvas and enables the cutscene
 * camera under this object's name; closing undoes all three once the fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using VELRALIX.UI.PhabletPanels;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace VELRALIX
{
    [DefineCategory("Assigments")]
    public class PhabletGUI : BaseBehaviour
    {
        [System.Serializable]
        public class PhabletCategory
        {
            public Button mainMenuButton;
            public CanvasGroup canvasGroup;
            public ContentPanel contentPanel;
        }
        public enum States { closed, opening, open, closing };



        /// <summary>
        /// Looked up lazily and cached on first access; it stays null if no PhabletGUI is in the
        /// scene.
        /// </summary>
        private static PhabletGUI _ii = null;
        public static PhabletGUI ii
        {
            get
            {
                if (_ii == null) { _ii = (PhabletGUI)FindObjectOfType(typeof(PhabletGUI)); }
                return _ii;
            }
        }
		        [Category("Assigments")] public Phablet phablet;
        [Category("Assigments")] public CutsceneCamera cutsceneCamera;

        [Category("Assigments")] public Canvas canvas;
        [Category("Assigments")] public CanvasGroup canvasGroup;

        [Category("Assigments")] public PhabletCategory LoginScreen;
        [Category("Assigments")] public PhabletCategory Quests;
        [Category("Assigments")] public PhabletCategory Datalogs;
        [Category("Assigments")] public PhabletCategory Inbox;
        [Category("Assigments")] public PhabletCategory Game;

        PhabletCategory activeCategory = null;

        /// <summary>
        /// Inspector buttons that call the Paginate methods by name.
        /// </summary>
        [ButtonAttribute(3, "Paginate3", "3"), ButtonAttribute(4, "Paginate4", "4"), ButtonAttribute(2, "Paginate2", "2"), ButtonAttribute(1, "Paginate1", "1")]
        public int ChangeMenu;
        void Paginate1()
        {
            MainMenuButtonPressed(Quests);
        }
        void Paginate2()
        {
            MainMenuButtonPressed(Datalogs);
        }
        void Paginate3()
        {
            MainMenuButtonPressed(Inbox);
        }
        void Paginate4()
        {
            MainMenuButtonPressed(Game);
        }

        [fSlider(0.0f, 5.0f)]
        public float animationSpeed;
        public States state = States.closed;
        void Start()
        {
            // With the default closed state this returns at once; it only fades out if the state
            // was saved as open.
            Close();
            MainMenuButtonPressed(LoginScreen);
            Quests.mainMenuButton.onClick.AddListener(() =>
            {
                MainMenuButtonPressed(Quests);
            });
            Datalogs.mainMenuButton.onClick.AddListener(() =>
            {
                MainMenuButtonPressed(Datalogs);
            });
            Inbox.mainMenuButton.onClick.AddListener(() =>
            {
                MainMenuButtonPressed(Inbox);
            });
            Game.mainMenuButton.onClick.AddListener(() =>
            {
                MainMenuButtonPressed(Game);
            });
        }
        void MainMenuButtonPressed(PhabletCategory cat)
        {
            // On the first call nothing is active yet, so nothing is hidden.
            if (activeCategory != null) HidePhabletCategory(activeCategory);

            ShowPhabletCategory(cat);

            activeCategory = cat;
            // Only the Inbox category notifies the populator when it becomes active.
            if (cat == Inbox)
            {
                UI.PhabletPanels.PmUIPopulator.ii.OnTabActive();
            }
        }
        void HidePhabletCategory(PhabletCategory cat)
        {
            // Works on activeCategory and ignores cat, so it must run before activeCategory is
            // reassigned.
            if (activeCategory.mainMenuButton != null) activeCategory.mainMenuButton.interactable = true;
            activeCategory.canvasGroup.alpha = 0.0f;
            activeCategory.canvasGroup.blocksRaycasts = false;
            activeCategory.canvasGroup.interactable = false;
        }
        void ShowPhabletCategory(PhabletCategory cat)
        {
            // Disabling the current tab's button stops it from being pressed again; the null check
            // covers categories without a button, such as one reached only from Start.
            if (cat.mainMenuButton != null) cat.mainMenuButton.interactable = false;
            cat.canvasGroup.alpha = 1.0f;
            cat.canvasGroup.blocksRaycasts = true;
            cat.canvasGroup.interactable = true;
        }


        [Show]
        public void Open()
        {
            // The datalog reader is closed even when the phablet is already open and the call goes
            // no further.
            if (VELRALIX_GameState.ii.DATALOG_READER_OPEN) DataLogGUI.ii.Close();

            if (state != States.closed) return;

            VELRALIX_GameState.ii.PHABLET_OPEN = true;
            // Passes the GameObject's name, and Close passes the same name to Disable.
            cutsceneCamera.Enable(name);
            canvas.enabled = true;
            StartCoroutine(IOpen());
        }

        [Show]
        public void Close()
        {
            if (state != States.open) return;

            StartCoroutine(IClose());
        }
        IEnumerator IOpen()
        {
            state = States.opening;

            // When not in play mode the fade is skipped and the state goes straight to open.
            if (Application.isPlaying)
            {
                yield return StartCoroutine(FadeTo(1.0f, animationSpeed));
            }
            Debug.Log("Phablet Opened");
            state = States.open;

        }

        IEnumerator IClose()
        {
            state = States.closing;

            if (Application.isPlaying)
            {         
                yield return StartCoroutine(FadeTo(0.0f, animationSpeed));
            }

            Debug.Log("Phablet Closed");
            state = States.closed;         
            
            // These run only after the fade finishes, so the canvas stays visible while it fades
            // out.
            VELRALIX_GameState.ii.PHABLET_OPEN = false;
            canvas.enabled = false;
            cutsceneCamera.Disable(name);
        }


        /// <summary>
        /// t grows by deltaTime/aTime, so the fade takes about aTime seconds: at 60 fps with aTime
        /// 0.5, t rises about 0.033 per frame, giving roughly 30 frames. With aTime 0 the step is
        /// infinite, so the loop runs once and then the value snaps. The fade starts from the
        /// current alpha.
        /// </summary>
        IEnumerator FadeTo(float aValue, float aTime)
        {
            float alpha = canvasGroup.alpha;
            for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
            {
                canvasGroup.alpha = Mathf.Lerp(alpha, aValue, t);
                yield return null;
            }
            // Sets the exact target, because the loop stops before t reaches 1.
            canvasGroup.alpha = aValue;
        }

    }



}
