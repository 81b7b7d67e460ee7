using UnityEngine;
using Vexe.Runtime.Types;

namespace VELRALIX{
	public enum ObjectStates{
	    Interactive, NonInteractive, Hidden
	}
	/// <summary>
	/// Holds the one ActorActions value passed to the constructor.
	/// </summary>
	public struct OnInteractiveObjectAction{
		public ActorActions Action;
		public OnInteractiveObjectAction(ActorActions _action){
			Action = _action;
		}
	}
}
