/*
 * A usable object, active in the editor too, that shows a stored datalog. The Find button copies
 * the log named by dataLogID into a serialized read-only copy, because the live datalog is not
 * serialized. Using it passes the ID to DataLogController and waits until the reader closes.
 */
using UnityEngine;
using System.Collections;
using System;
using Newtonsoft.Json;
using Vexe.Runtime.Types;
using VELRALIX;
using System.Collections.Generic;
namespace VELRALIX
{
	[ExecuteInEditMode]
	public class DataCube : Usable {
		public SpriteRenderer spriteRenderer;
		public Color32 tint;
		[Button("Find")]
		public string dataLogID;

		[DontSerialize]
		public Datalog datalog;

		[SerializeField]
		public ReadOnlyDatalog roDatalog;


		/// <summary>
		/// Caches the animator, sprite renderer and interactive object on this GameObject when
		/// enabled, including in edit mode.
		/// </summary>
		void OnEnable() {
			objectAnimator = GetComponent<Animator>();
			spriteRenderer = GetComponent<SpriteRenderer>();
			interactiveObject = GetComponent<InteractiveObject>();
		}

		void Find() {
			datalog = DataLogController.ii.GetDatalog(dataLogID);

			roDatalog = new ReadOnlyDatalog();
			roDatalog.ID = datalog.ID;
			roDatalog.Title = datalog.Title;
			roDatalog.Body = datalog.Body;
			roDatalog.Username = datalog.Username;
		}

		void Update () {
			// Reapplies the tint every frame, so changes to tint show at once even outside play
			// mode.
			spriteRenderer.color = tint;
		}

		/// <summary>
		/// Hands over the log that dataLogID names, then polls every 0.1 seconds until the reader
		/// is closed, so the action only ends when reading ends.
		/// </summary>
		public override IEnumerator ExecuteAction ()
		{
				DataLogController.ii.ReceiveDatalog(dataLogID);
				while(VELRALIX_GameState.ii.DATALOG_READER_OPEN)
				{
					yield return new WaitForSeconds(.1f);
				}
		}
	}

	[Serializable]
	public class ReadOnlyDatalog
	{
			[Serialize]
			public string 
			ID
			;

			[Serialize]
			public string 
			Title;

			[Serialize,Paragraph]
			public string 
			Body;

			[Serialize]
			public string 
			Username;
	}
}
