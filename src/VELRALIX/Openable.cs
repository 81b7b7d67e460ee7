/*
 * Tracks an open, closed or locked state. When executed, it flips between Open and Closed, then
 * runs the event list for the state it ended in, one event at a time. A locked object stays locked
 * and runs its OnLockedEvents instead.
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
	[Serializable, DefineCategory("Status", "Events")]
	public class Openable:Actions
	{
		public OpenableStates
		State;

		[Show, Category("Events"), Serialize, Display(Sequence.Tenth),Comment("Events to execute if trying to open a locked object")]
		public List<GameEvent> OnLockedEvents;


		[Show, Category("Events"), Serialize, Display(Sequence.Tenth),Comment("Events to execute if Open the object")]
		public List<GameEvent> OnOpenEvents;
		
		[Show, Category("Events"), Serialize, Display(Sequence.Tenth),Comment("Events to execute if closing the object")]
		public List<GameEvent> OnCloseEvents;


		/// <summary>
		/// True only when the object is marked lockable and is in the Locked state; a Locked state
		/// on a non-lockable object reads as false here.
		/// </summary>
		public bool IsLocked {
			get {
				if(isLockable &&
				State == OpenableStates.Locked)
				{
					return true;
				}
				return false;
			}
		}

		public bool isLockable
		{
			get {
				return 
				interactiveObject.lockable;
			}
		}

		void Awake ()
		{
			ActionID = ActorActions.Open;
		}

		public override IEnumerator ExecuteAction ()
		{
			InvertStates();

			// These checks run after the flip: Closed to Open runs OnOpenEvents and Open to Closed
			// runs OnCloseEvents; only one of the three blocks can match.
			if(State == OpenableStates.Open && OnOpenEvents.Count > 0) {
				yield return StartCoroutine(ExecuteOnOpenActions());
			}

			if(State == OpenableStates.Closed && OnCloseEvents.Count > 0) {
				yield return StartCoroutine(ExecuteOnCloseActions());
			}

			if(State == OpenableStates.Locked && OnLockedEvents.Count >0) {
				yield return StartCoroutine(ExecuteOnLockedActions());
			}

			yield return new WaitForSeconds (.1f);
		}

		public IEnumerator ExecuteOnLockedActions()
		{
			
			foreach (var _event in OnLockedEvents)
			{
				if (_event == null) continue;
				yield return StartCoroutine(_event.IExecute());
			}
			yield return new WaitForSeconds(.1f);
		}

		public IEnumerator ExecuteOnOpenActions()
		{
			foreach (var _event in OnOpenEvents)
			{
				if (_event == null) continue;
				yield return StartCoroutine(_event.IExecute());
			}
			yield return new WaitForSeconds (.1f);
		}
		
		public IEnumerator ExecuteOnCloseActions()
		{
			
			foreach (var _event in OnCloseEvents)
			{
				if (_event == null) continue;
				yield return StartCoroutine(_event.IExecute());
			}
			yield return new WaitForSeconds (.1f);
		}


		public void InvertStates()
		{
			if(IsLocked) 
			{
				return;
			}
			// A Locked state that IsLocked does not report, because the object is not lockable,
			// matches neither branch and stays Locked.
			if(State == OpenableStates.Closed)
				State = OpenableStates.Open;
			else if(State == OpenableStates.Open) 
				State = OpenableStates.Closed;
		}
	}
}
