/*
 * While enabled, listens for interactive-object action messages and runs the game events whose
 * trigger action matches. Enabling and disabling also switch event generation on the linked
 * object, so interactiveObject must be assigned before OnEnable runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VELRALIX;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	public class ObjectEvent : BetterBehaviour
	{
		public List<GameEvent> gameEvents;

		public InteractiveObject interactiveObject;

		void ExecuteEvent(OnInteractiveObjectAction e)	{

				foreach (var item in gameEvents)
			{
				if(item == null) 	continue;
				// Only the actions of this listener's own object run its events.
				if(e.Action == item.triggerAction && e.Object == interactiveObject) 	item.Execute();
			}
		}

		void Reset() {
			// Fills the link from this GameObject when the component is added or reset.
			interactiveObject = GetComponent<InteractiveObject>();
			interactiveObject.GenerateEvents = true;
			
		}

		void OnEnable() {
			Message<OnInteractiveObjectAction>.Add(ExecuteEvent);
			interactiveObject.GenerateEvents = true;
		}

		void OnDisable() {
			Message<OnInteractiveObjectAction>.Remove(ExecuteEvent);
			interactiveObject.GenerateEvents = false;
		}
	}
}
