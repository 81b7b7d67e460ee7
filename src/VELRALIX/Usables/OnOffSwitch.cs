/*
 * Logs a fixed message when executed as a usable, then waits a tenth of a second.
 */
using UnityEngine;
using System.Collections;
using VELRALIX;

namespace VELRALIX.Usables
{
	public class OnOffSwitch:Usable
	{
		public string Test;

		public override IEnumerator ExecuteAction ()
		{
			print("On Off Switch");
			yield return new WaitForSeconds(.1f);
		}
	}
}
