/*
 * Drives a separate camera used during cutscenes. A single instance claims the static ii. Enable
 * places it at the main camera's position and raises VELRALIX_GameState.CUTSCENE, and Disable
 * hides it again, but only for the owner recorded by the first Enable. The zoom coroutines step
 * its orthographicSize every 0.01 seconds. CameraExtensions gives the world-space rectangle an
 * orthographic camera sees.
 */
using Vexe.Runtime.Types;
using System.Collections;
using UnityEngine;

namespace VELRALIX
{
	public class CutsceneCamera : BaseBehaviour
	{
		[Hide]public static CutsceneCamera ii { get; private set; } 

		[Show]object currentUser;
		public Inventory inventory;
		[Hide]public bool MOVING, SHAKING;

		#region Fields Properties
		//---------------------------------------------------------------------
		public Camera cam { get { return gameObject.GetComponent<Camera>(); } }
		//---------------------------------------------------------------------
		#endregion

		#region Methods
		//---------------------------------------------------------------------
		void Awake()
		{
			// A later copy destroys its own GameObject so ii keeps pointing at the first instance.
			if (ii != null && ii != this)
			{
				Destroy(gameObject);
				return;
			}

			ii = this;
		}
		//---------------------------------------------------------------------
		[Show]public void AlignWithMainCamera()
		{
			cam.orthographicSize = Camera.main.orthographicSize;
			gameObject.transform.position = Camera.main.transform.position;
        }
        //---------------------------------------------------------------------
		[Show]public void Enable(object owner)
        {
			// Only a free camera records the owner; later calls by others still enable it but
			// cannot disable it.
			if (currentUser == null)
            {
                currentUser = owner;

            }
			inventory.Hide ();
			transform.position = Camera.main.transform.position;
			cam.enabled = true;
            VELRALIX_GameState.ii.CUTSCENE = true;

        }
        //---------------------------------------------------------------------
		[Show]public void Disable(object owner)
        {
			// Reference comparison; while no owner is recorded, only Disable(null) gets through.
			if (owner != currentUser)
            {
                Debug.LogWarning("A script is trying to close the cutscene camera, but only " + currentUser + " has permission to do so at the moment");
                return;
            }
		    inventory.Show();
            currentUser = null;
            cam.enabled = false;
            transform.position = Camera.main.transform.position;
			VELRALIX_GameState.ii.CUTSCENE = false;
		}
		//---------------------------------------------------------------------
		// Panning methods
		//---------------------------------------------------------------------
		public void Stop(){}
		//---------------------------------------------------------------------
		public void StopPan(){}
		//---------------------------------------------------------------------
		public void StopZoom(){}
		//---------------------------------------------------------------------
		public IEnumerator PanTo(Vector2 destination, float speed){
            yield return new WaitForSeconds(0.001f);
		}
		//---------------------------------------------------------------------
		public IEnumerator PanTo(Transform destination, float speed){
            yield return new WaitForSeconds(0.001f);
		}
		//---------------------------------------------------------------------
		// Zooming methods
        //---------------------------------------------------------------------
		public IEnumerator Zoom(float speed)
		{
			// The sign is flipped, so a positive speed shrinks the size toward 0.1 (zoom in) and a
			// negative one grows it toward the main camera's size. Steps can overshoot, e.g.
			// Zoom(0.05) from 0.12 stops at 0.07. A speed of 0 keeps adding nothing while the size
			// stays above 0.1.
			speed = -speed;
			if (speed > 0f)
			{
				while (cam.orthographicSize < Camera.main.orthographicSize)
				{
					cam.orthographicSize += speed;
					yield return new WaitForSeconds(.01f);
				}
			}
			else
			{
				while (cam.orthographicSize > .1f)
				{
					cam.orthographicSize += speed;
					yield return new WaitForSeconds(.01f);
				}
			}
		}
		//---------------------------------------------------------------------
		public IEnumerator Zoom(float speed, float time)
		{
			speed = -speed;
			if (speed > 0f)
			{
                while (cam.orthographicSize < Camera.main.orthographicSize && time > 0f)
                {
                    cam.orthographicSize += speed;
                    // time counts steps, not real seconds: each step takes at least a frame, so
                    // time 1 allows at most 100 steps.
                    time -= .01f;
                    yield return new WaitForSeconds(.01f);
                }
			}
			else
			{
				while (cam.orthographicSize > .1f && time > 0f)
                {
                    cam.orthographicSize += speed;
                    time -= .01f;
                    yield return new WaitForSeconds(.01f);
				}
			}
		}
		//---------------------------------------------------------------------
		public IEnumerator ZoomOutToDefault(float speed)
		{
			speed = -speed;
			if (speed > 0f)
			{
				while (cam.orthographicSize < Camera.main.orthographicSize)
				{
                    // Unlike Zoom, each step also waits for the end of the frame first.
                    yield return new WaitForEndOfFrame();
					cam.orthographicSize += speed;
					yield return new WaitForSeconds(.01f);
				}
			}
			else
			{
				while (cam.orthographicSize > .1f)
				{
                    yield return new WaitForEndOfFrame();
					cam.orthographicSize += speed;
					yield return new WaitForSeconds(.01f);
				}
			}
		}
		//---------------------------------------------------------------------
		[Show]public void CloseOn(BaseObject obj)
		{
			// Copies the full position, z included.
			transform.position = obj.transform.position;
		}
		#endregion
	}

    public static class CameraExtensions
    {
        public static Vector2 BoundsMin(this Camera camera)
        {
            return (Vector2)camera.transform.position - camera.Extents();
        }

        public static Vector2 BoundsMax(this Camera camera)
        {
            return (Vector2)camera.transform.position + camera.Extents();
        }

        public static Vector2 Extents(this Camera camera)
        {
            if (camera.orthographic)
            {
                // orthographicSize is half the view height, and half the width scales it by the
                // screen aspect, e.g. size 5 at 1920x1080 gives (8.89, 5).
                return new Vector2(camera.orthographicSize * Screen.width / Screen.height, camera.orthographicSize);
            }
            else
            {
                // For a perspective camera the extents are zero, so BoundsMin and BoundsMax both
                // return the camera position.
                Debug.LogError("Camera is not orthographic!", camera);
                return new Vector2();
            }
        }
    }
}
