/*
 * Moves between rooms. ILoadRoom fades out unless told not to, loads the room and puts the main
 * camera on the room's position. It then aligns the cutscene camera and fades in. Each fade runs
 * on CutsceneController and is waited for.
 */
using System.Collections;
using Vexe.Runtime.Types;
using UnityEngine.UI;
using UnityEngine;

namespace VELRALIX
{
	public class RoomManager : BaseBehaviour
	{
		public Room activeRoom;

        [Comment("The Text component where the text will be drawn when using the Cinematic room", true)]
        public Text CinematicRoomActorSpeechUI;
        [Comment("The Text component where the text will be drawn when using the puzzle room", true)]
        public Text PuzzleRoomActorSpeechUI;

		private static RoomManager _ii = null;
		public static RoomManager ii
		{
			get
			{
				if (_ii == null)
					_ii = (RoomManager)FindObjectOfType(typeof(RoomManager));

				return _ii;
			}
		}

		void Start()
		{
			// StartCoroutine runs ILoadRoom up to its first yield at once. With no fade-out that
			// covers Load and the camera move, so they happen before the player is added.
			StartCoroutine(ILoadRoom(activeRoom , 1, true));
            activeRoom.AddActor(VELRALIX_Player.ii, null);
		}

		[Show]public void LoadRoom(Room room , float fadeSpeed = 5f)
		{
			// The fade runs as a coroutine while the player is added to the new room right away.
			StartCoroutine(ILoadRoom(room , fadeSpeed, false));
            room.AddActor(VELRALIX_Player.ii, null);
		}

		public IEnumerator ILoadRoom(Room room , float fadeSpeed = 5f , bool noFadeOut = false)
		{
			if (!noFadeOut)
			{
				yield return (CutsceneController.ii.StartCoroutine(VELRALIX_CameraEffects.ii.IFadeOut(fadeSpeed)));
			}

			#region update scene stuff
			room.Load();
			Camera.main.transform.position = room.transform.position;
			CutsceneCamera.ii.AlignWithMainCamera();
			#endregion

			yield return (CutsceneController.ii.StartCoroutine(VELRALIX_CameraEffects.ii.IFadeIn(fadeSpeed)));
		}
	}
}
