/*
 * Unlocks a sibling Openable, which RequireComponent ensures exists. Awake caches the Openable.
 * Executing turns a Locked state into Closed and makes the player speak the default unlock line,
 * while any other state only waits a tenth of a second.
 */
using UnityEngine;
using System.Collections;
using IOU;
using VELRALIX;
using System;
using System.Collections.Generic;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	[Serializable, RequireComponent (typeof (Openable))]
	[DefineCategory("Status", "Events")]
	public class Lockable:Actions
	{
		Openable openableModule;
		public VELRALIX_Item Unlocker;

		void Awake()
		{
			 openableModule = GetComponent<Openable>();
		}

		/// <summary>
		/// A locked openable becomes Closed and the player says the unlock line.
		/// </summary>
		public override IEnumerator ExecuteAction ()
		{
			if(openableModule.State == OpenableStates.Locked)
			{
				openableModule.State = OpenableStates.Closed;
				yield return StartCoroutine(VELRALIX_Player.ii.ISay(VELRALIX_Defaults.ii.GetUnlockDefaults()));
			}
			yield return new WaitForSeconds (.1f);
		}
	}
}
