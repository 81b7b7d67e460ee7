/*
 * Shows one datalog in a reader panel when an OnDatalogReceived message arrives: it fills the text
 * fields and portrait and marks the log read. The state moves through closed, opening, open and
 * closing. Open acts only from closed, Close only from open, and the coroutines fade a CanvasGroup
 * in or out over animationSpeed seconds. The game state's DATALOG_READER_OPEN flag and the
 * cutscene camera are switched on in Open and off only at the end of closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;


namespace VELRALIX
{
    [DefineCategory("Assigments")]
    public class DataLogGUI : BaseBehaviour
    {
        #region
        static DataLogGUI _ii = null;

        public static DataLogGUI ii
        {
            get
            {
                if (_ii == null)
                {
                    _ii = (DataLogGUI)FindObjectOfType(typeof(DataLogGUI));
                }

                return _ii;
            }
        }
        #endregion

        #region INSPECTOR
        public enum States
        {
            closed,
            opening,
            open,
            closing
        }

        [Category("Assigments")]
        public CutsceneCamera cutsceneCamera;
        [Category("Assigments")]
        public Canvas canvas;
        [Category("Assigments")]
        public CanvasGroup canvasGroup;
        [Category("Assigments")]
        public Text titleField;
        [Category("Assigments")]
        public Text subtitleField;
        [Category("Assigments")]
        public Text bodyField;
        [Category("Assigments")]
        public Text usernameField;
        [Category("Assigments")]
        public Image portraitField;

        public States state;

        [fSlider(0f, 5f)]
        public float animationSpeed;
        #endregion

        #region UNITY
        void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable means a disabled reader ignores
            // datalog messages.
            Vexe.Runtime.Types.Message<OnDatalogReceived>.Add(ShowDatalog);
        }

        void OnDisable()
        {
            Vexe.Runtime.Types.Message<OnDatalogReceived>.Remove(ShowDatalog);
        }
        #endregion

        void ShowDatalog(OnDatalogReceived e)
        {
            // UpdateDatalog runs first, so the fields already hold the new log by the time the
            // fade-in starts.
            UpdateDatalog(e.Datalog);
            Open(e.Datalog);
        }

        [Show]
        public void Open(Datalog datalog)
        {
            if (state != States.closed)
                return;

            // The reader won't open while the phablet or another reader is open.
            if (VELRALIX_GameState.ii.PHABLET_OPEN || VELRALIX_GameState.ii.DATALOG_READER_OPEN)
                return;

            VELRALIX_GameState.ii.DATALOG_READER_OPEN = true;
            // The same name is passed to Disable at the end of IClose.
            cutsceneCamera.Enable(name);
            canvas.enabled = true;
            StartCoroutine(IOpen());
        }

        [Show]
        public void Close()
        {
            if (state != States.open)
                return;

            StartCoroutine(IClose());
        }

        public void UpdateDatalog(Datalog datalog)
        {
            titleField.text = datalog.Title;
            subtitleField.text = datalog.ID;
            usernameField.text = datalog.Username;
            bodyField.text = datalog.Body;
            portraitField.sprite = Utilities.GetUserPortrait(datalog.Username);
            datalog.WasRead = true;
        }

        IEnumerator IOpen()
        {
            state = States.opening;

            // Outside play mode the fade is skipped and the state goes straight to open.
            if (Application.isPlaying)          
                yield return StartCoroutine(FadeTo(1, animationSpeed));
            

            Debug.Log("DataLog Opened");
            state = States.open;
        }

        IEnumerator IClose()
        {
            state = States.closing;

            if (Application.isPlaying)            
                yield return StartCoroutine(FadeTo(0, animationSpeed));
            



            // The flag, canvas and camera are released only after the fade, so the reader stays
            // visible while it fades out.
            Debug.Log("DataLog Closed");
            state = States.closed;
            VELRALIX_GameState.ii.DATALOG_READER_OPEN = false;
            canvas.enabled = false;
            cutsceneCamera.Disable(name);
        }

        /// <summary>
        /// t rises by deltaTime/aTime each frame while alpha is lerped from its starting value
        /// toward aValue. With aTime 0.5 the fade takes about half a second. The last lerp uses a t
        /// below 1, so the final assignment sets the exact target. With aTime 0 the float division
        /// gives infinity, and the loop ends after one frame.
        /// </summary>
        IEnumerator FadeTo(float aValue, float aTime)
        {
            var alpha = canvasGroup.alpha;
            float t = 0.0f;
            while (t < 1.0f)
            {
                canvasGroup.alpha = Mathf.Lerp(alpha, aValue, t);
                yield return null;
                t += Time.deltaTime / aTime;
            }
            canvasGroup.alpha = aValue;
        }
    }
}
