/*
 * Player verbs that act on whatever the player currently has in focus. Each method reads
 * VELRALIX_Player.ii.FocusedObject, checks that it exists and carries the matching capability
 * flag, then passes control to the component that carries out that verb. With no focused object,
 * or one without the flag, the method does nothing.
 */
using IOU;
using UnityEngine;
using VELRALIX;
using System.Linq;
using Vexe.Runtime.Types;

	public static class CharacterActions
	{
		public static void Examine() {
			// Examining halts a walking player first, but only when the game option asks for it;
			// the stop happens even if nothing examinable is in focus.
			if(VELRALIX_Player.ii.WALKING && VELRALIX_GameOptions.ii.stopMovementWhenTalking)
			{
				VELRALIX_Player.ii.StopWalking();
			}
            if (VELRALIX_Player.ii.FocusedObject != null && VELRALIX_Player.ii.FocusedObject.examinable)
			{
				VELRALIX_Player.ii.FocusedObject.GetComponent<Examinable>().Execute();
				return;
			}
		}

		public static void Use() {
			if (VELRALIX_Player.ii.FocusedObject !=  null && VELRALIX_Player.ii.FocusedObject.usable)	{
				VELRALIX_Player.ii.FocusedObject.GetComponent<VELRALIX.Usable>().Execute();
				return;
			}
		}

		public static void OpenClose() {
			if(VELRALIX_Player.ii.FocusedObject !=  null && VELRALIX_Player.ii.FocusedObject.openable)
			{
			VELRALIX_Player.ii.FocusedObject.GetComponent<VELRALIX.Openable>().Execute();
				return;
			}
		}

		public static void Talk() {
			if(VELRALIX_Player.ii.FocusedObject !=  null && VELRALIX_Player.ii.FocusedObject.talkable)
			{
				VELRALIX_Player.ii.FocusedObject.GetComponent<NPC>().Greet();
				return;
			}

		}

		public static void Exit() {

			if(VELRALIX_Player.ii.FocusedObject !=  null && VELRALIX_Player.ii.FocusedObject.exit)
			{
				// An exit that also has a Closed Openable is opened instead of used, so the player
				// needs a second Exit to pass through; an Openable in any other state, or none at
				// all, lets the exit run.
				if(VELRALIX_Player.ii.FocusedObject.GetComponent<VELRALIX.Openable>() != null && 
				   VELRALIX_Player.ii.FocusedObject.GetComponent<VELRALIX.Openable>().State == OpenableStates.Closed) 
				{
					VELRALIX_Player.ii.FocusedObject.GetComponent<VELRALIX.Openable>().Execute(VELRALIX_Player.ii);
					return;
				}
				VELRALIX_Player.ii.FocusedObject.GetComponent<VELRALIX.Exit>().Execute(VELRALIX_Player.ii);
			}
		}

		public static void Take() {
			if(VELRALIX_Player.ii.FocusedObject !=  null && VELRALIX_Player.ii.FocusedObject.takeable)
			{
				VELRALIX_Player.ii.FocusedObject.GetComponent<VELRALIX_Item>().Take(VELRALIX_Player.ii);

			}
		}

		public static void Combine() {

			if(VELRALIX_Player.ii.FocusedObject && VELRALIX_Player.ii.SelectedInventoryObject) {
				UnityEngine.Debug.Log("I will combine " + VELRALIX_Player.ii.SelectedInventoryObject + "  with  " + VELRALIX_Player.ii.FocusedObject.Name);
				VELRALIX_Player.ii.SelectedInventoryObject.GetComponent<VELRALIX_Item>().combine();
			}
		}

	}
