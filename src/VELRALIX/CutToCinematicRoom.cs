/*
 * A game event that moves the main camera onto a cinematic room, waits for that room's action to
 * finish, then puts the camera back and marks itself done. The cutscene camera is realigned after
 * each move so it follows the main camera.
 */
using System.Collections;
using UnityEngine;



namespace VELRALIX
{
    [System.Serializable]
    public class CutToCinematicRoom : GameEvent
    {
        public CinematicRoom room;

        Vector3 originalCameraPosition;

        public override IEnumerator IExecute()
        {
            originalCameraPosition = Camera.main.transform.position;
            Camera.main.transform.position = room.transform.position;
            CutsceneCamera.ii.AlignWithMainCamera();
            yield return CutsceneController.ii.StartCoroutine(room.ExecuteAction());

            Camera.main.transform.position = originalCameraPosition;
            CutsceneCamera.ii.AlignWithMainCamera();
            yield return new WaitForSeconds(0.01f);
            isDone = true;

        }

        public override void Execute()
        {
        }
    }
}
