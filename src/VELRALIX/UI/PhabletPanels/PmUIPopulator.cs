/*
 * Builds the phablet inbox from OnPMReceived events. The left column gets one button per sender,
 * and the right column gets message entries grouped by sender. Each new entry is created hidden.
 * Clicking a sender's button shows that sender's entries, hides the previous sender's entries and
 * makes only the selected button non-interactable. leftPanelDict and rightPanelDict are keyed by
 * username and filled together.
 */
using System;
using System.Collections.Generic;
using VELRALIX.Collections;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Types;

namespace VELRALIX.UI.PhabletPanels
{
	[DefineCategory("Assigments")]
    public class PmUIPopulator: BaseBehaviour
	{
        [Serializable]
        public class LeftPanelDict : SerializableDictionary<string, Button> { }
		[Serializable]
		public class RightPanelDict: SerializableDictionary<string, List<GameObject>>{ }

        private static PmUIPopulator _ii = null;
        public static PmUIPopulator ii
		{ get{if (_ii == null) { _ii = (PmUIPopulator)FindObjectOfType (typeof(PmUIPopulator)); } return _ii;} }

		public VerticalLayoutGroup leftButtonPanel;
		public GameObject         leftButtonPrefab;

		public VerticalLayoutGroup rightButtonPanel;
		public GameObject          rightButtonPrefab;

		public Sprite portrait;
		public Text   body;


		public LeftPanelDict leftPanelDict;
		public RightPanelDict rightPanelDict;

		string CurrentUsername;

        void OnEnable()
        {
            Message<OnPMReceived>.Add(AddInboxPM);
        }
		void OnDisable()
		{
            Message<OnPMReceived>.Remove(AddInboxPM);
        }

		    void AddInboxPM (OnPMReceived e)
		    {
				// Whether a sender is new is decided by rightPanelDict, which is filled in the
				// same block as leftPanelDict.
				if(!rightPanelDict.ContainsKey(e.Username))
				{
					var newButton = Instantiate (leftButtonPrefab);
					newButton.GetComponent<Button> ().onClick.AddListener (() => {
						// The lambda captures e, so each button stays bound to its own sender.
						OnUserButtonActive (e.Username);
					});
					leftPanelDict [e.Username] = newButton.GetComponent<Button> ();
					newButton.transform.SetParent (leftButtonPanel.transform);
					newButton.transform.localScale = Vector3.one;
					newButton.GetComponentInChildren<Text> ().text = e.Username;
					rightPanelDict.Add (e.Username, new List<GameObject> ());
				}

				var newPM = Instantiate (rightButtonPrefab);

				newPM.transform.SetParent (rightButtonPanel.transform);
				newPM.transform.localScale = Vector3.one;
				newPM.GetComponentInChildren<Text> ().text = e.PM;
				var userPort = Utilities.GetUserPortrait (e.Username);
				// The message prefab must have a child at "Panel/Portrait" with an Image;
				// otherwise Find returns null and this line throws.
				newPM.transform.Find ("Panel/Portrait").GetComponent<Image> ().sprite = userPort;

				rightPanelDict [e.Username].Add (newPM);
				// Stays hidden until OnUserButtonActive selects its sender.
				newPM.SetActive (false);
            }
			public void OnTabActive()
			{
			}

			public void OnUserButtonActive (string username)
			{
				leftPanelDict[username].Select ();
				leftPanelDict[username].interactable = false;
				// CurrentUsername is null until the first sender is selected, so nothing needs
				// hiding then.
				if (CurrentUsername != null) 
				{
					leftPanelDict[CurrentUsername].interactable = true;
					foreach (var i in rightPanelDict[CurrentUsername])
					{
						i.SetActive (false);
					}
				}
				CurrentUsername = username;
				foreach (var i in rightPanelDict[username])
				{
					i.SetActive (true);
				}
            Debug.Log(username);
        }
    }
}
