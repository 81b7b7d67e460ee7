/*
 * Abstract Actions subclass tagged as the Use action; its default ExecuteAction prints a line and
 * waits 0.1 seconds.
 */
using System.Collections;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	[DefineCategory("Assignation")]
	[DefineCategory("Animation")]
	public abstract class Usable : Actions
    {
		 
		void Awake()
		{
			ActionID = ActorActions.Use;
		}

		public override IEnumerator ExecuteAction()
		{
            print("Use action");
            yield return new UnityEngine.WaitForSeconds(.1f);
		}

	}
}
