/*
 * Scene-wide player options for speech pacing and movement while someone talks, reached through
 * ii, which finds the first VELRALIX_GameOptions in the scene and caches it once found.
 */
using UnityEngine;
using Vexe.Runtime.Types;

public class VELRALIX_GameOptions : BetterBehaviour {

	[Tooltip("If set to true, player will have to wait untill character stops talking to be able to move again")]
	public bool stopMovementWhenTalking; 

	[Tooltip("Determines the speed of speech according to how many words can a human read per second. For non skippable text.")]
	public float ReadableWordsPerSecond;

	public float WordsPerSecondMin, WordsPerSecondMax;

	private static VELRALIX_GameOptions _ii = null;
	public static VELRALIX_GameOptions ii
	{
		get
		{
			if (_ii == null)
				_ii = (VELRALIX_GameOptions)FindObjectOfType(typeof(VELRALIX_GameOptions));
				
			return _ii;
		}
	}
}
