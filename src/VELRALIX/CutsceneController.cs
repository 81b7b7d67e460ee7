/*
 * Scene singleton that lets code without its own MonoBehaviour run coroutines on this object. A
 * coroutine can be started and left running, awaited, or chained so the second runs only after the
 * first completes.
 */
using UnityEngine;
using System.Collections.Generic;
using IOU;
using Newtonsoft.Json;
using Vexe.Runtime.Types;

namespace VELRALIX
{
	public class CutsceneController:BaseBehaviour
	{
		
		private static CutsceneController _ii = null;
	    public static CutsceneController ii {
	        get {
				// Found lazily and cached; if no instance exists, the search repeats on every
				// access and null is returned.
				if(_ii == null) _ii = (CutsceneController)FindObjectOfType(typeof(CutsceneController));
				return _ii;
			}
	    }

		public void StartChildCoroutine(System.Collections.IEnumerator coroutineMethod)	{
			StartCoroutine(coroutineMethod);
		}


		public System.Collections.IEnumerator iStartChildCoroutine(System.Collections.IEnumerator coroutineMethod)	{
			yield return StartCoroutine(coroutineMethod);
		}
		public System.Collections.IEnumerator StartChainedCoroutine(System.Collections.IEnumerator coroutineMethod1,System.Collections.IEnumerator coroutineMethod2)	{
			yield return StartCoroutine(coroutineMethod1);
			yield return StartCoroutine(coroutineMethod2);
		}
		
	}
}
