/*
 * Shows a pop-up notification for a received private message. While enabled it listens for
 * OnPMReceived. When it is closed, it fills in the name, body and portrait, then a coroutine fades
 * in, holds and fades out, moving the state through opening, open and closing and back to closed.
 */
using System.Collections;
using System.Collections.Generic;
using VELRALIX.UI.PhabletPanels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace VELRALIX
{
    [DefineCategory("Assigments")]
    public class PrivateMessagesGUI : BaseBehaviour
    {
		public enum States { closed, opening, open, closing }
        private static PrivateMessagesGUI _ii = null;
        public static PrivateMessagesGUI ii
        {
            get
            {
                if (_ii == null) { _ii = (PrivateMessagesGUI)FindObjectOfType(typeof(PrivateMessagesGUI)); }
                return _ii;
            }
        }

        public States state;
        [fSlider(0.1f, 5.0f)] public float notificationTime;
        [fSlider(0.1f, 5.0f)] public float notificationFadeSpeed;

        [Category("Assigments")] public CanvasGroup canvasGroup;
        
        [Category("Assigments")] public Text username;
        [Category("Assigments")] public Text body;
        [Category("Assigments")] public Image portrait;



        void OnEnable()
		{
            Message<OnPMReceived>.Add(ShowReceivedPM);
		}
		void OnDisable()
		{
            Message<OnPMReceived>.Remove(ShowReceivedPM);
        }
        
        void ShowReceivedPM(OnPMReceived e)
		{
			// Messages that arrive while a notification is showing are dropped here.
			if(state != States.closed) return;
			username.text = e.Username;
			body.text     = e.PM;
            portrait.sprite = Utilities.GetUserPortrait(e.Username);
            StartCoroutine(IShowNotification());
		}
		IEnumerator IShowNotification()
		{
            state = States.opening;
            if (Application.isPlaying)
            {
                yield return StartCoroutine(FadeTo(1.0f, notificationFadeSpeed));
            }

            // Adds an extra wait of one fade length before the state counts as open. With fade 0.5
            // and time 2, the notification takes about 3.5 s from start to closed.
            yield return new WaitForSeconds(notificationFadeSpeed);
            state = States.open;
			yield return new WaitForSeconds(notificationTime);
            state = States.closing;
            if (Application.isPlaying)
            {
                yield return StartCoroutine(FadeTo(0.0f, notificationFadeSpeed));
            }

            state = States.closed;
        }
        
        IEnumerator IHideNotification()
        {
            return null;
        }

        /// <summary>
        /// Works the same way as the phablet fade; the slider minimum of 0.1 keeps aTime above
        /// zero.
        /// </summary>
        IEnumerator FadeTo(float aValue, float aTime)
        {
            float alpha = canvasGroup.alpha;
            for (float t = 0.0f; t < 1.0f; t += Time.deltaTime / aTime)
            {
                canvasGroup.alpha = Mathf.Lerp(alpha, aValue, t);
                yield return null;
            }
            canvasGroup.alpha = aValue;
        }

    }
}
