using UnityEngine;

namespace VELRALIX
{
/// <summary>
/// Scene-wide input settings reached through the lazily cached ii accessor.
/// </summary>
public class Controls : MonoBehaviour {
		
	public InputType inputType;
	public ActorActions RightClickAction;
	public bool leftClickSkipSpeech;

	private static Controls _ii = null;
	/// <summary>
	/// Null until a Controls component exists in the scene; the lookup is repeated while it is
	/// still missing.
	/// </summary>
	public static Controls ii
	{
		get
		{
			if (_ii == null)
				_ii = (Controls)FindObjectOfType(typeof(Controls));
				
			return _ii;
		}
	}



}
}
