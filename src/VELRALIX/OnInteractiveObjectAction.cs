using UnityEngine;
using Vexe.Runtime.Types;

namespace VELRALIX{
	public enum ObjectStates{
	    Interactive, NonInteractive, Hidden
	}
	/// <summary>
	/// Holds the action and the object it was done on, as passed to the constructor.
	/// </summary>
	public struct OnInteractiveObjectAction{
		public ActorActions Action;
		public BaseObject Object;
		public OnInteractiveObjectAction(ActorActions _action, BaseObject _object){
			Action = _action;
			Object = _object;
		}
	}
}
