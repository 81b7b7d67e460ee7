/*
 * Declares the named choices for actor actions, openable states, room types, input types and actor
 * emotions.
 */
namespace VELRALIX{
	public enum ActorActions{
		Examine, Use, Open, Talk, Exit, Take, Combine, CinematicRoom
	}
	public enum OpenableStates{
		Closed, Open, Locked
	}
	public enum RoomType{
		Normal, Puzzle, Cinematic
	}
	public enum InputType{
		Keyboard, Mouse, KeyboardAndMouse
	}
	public enum ActorEmotions{
		normal, happy, sad, angry
	}
}
