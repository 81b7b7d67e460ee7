/*
 * A room action that, when executed, runs its onLoadEvents one at a time, each finishing before
 * the next starts and null entries skipped, then pauses briefly; Awake tags it with the
 * CinematicRoom action ID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using Vexe.Runtime.Types;
namespace VELRALIX
{
	[Serializable, DefineCategory("Status", "Events")]
	public class CinematicRoom : Actions
	{
		[Comment("Events  to be executed On Entry")]
		[Show, Category("Events"), Serialize, Display(Sequence.Eleventh)]
		public List<GameEvent> onLoadEvents;

		void Awake ()
		{
			ActionID = ActorActions.CinematicRoom;
		}
		public override IEnumerator ExecuteAction ()
		{
			yield return StartCoroutine(OnLoad());
			yield return new WaitForSeconds (.01f);
		}

		 public IEnumerator OnLoad()
        {
            // An unset or empty list skips straight to the short pause.
            if (onLoadEvents != null && onLoadEvents.Count > 0)
            {
                foreach (var _event in onLoadEvents)
                {
                    if (_event == null) continue;
                    yield return StartCoroutine(_event.IExecute());
                }
            }
        }
		

	}
}
