/*
 * Keeps this camera's orthographic size between 0.1 and the main camera's size. It then clamps its
 * position so its view stays inside a mapX by mapY area centred on the main camera, rounded to
 * three decimals.
 */
using UnityEngine;
using System;

namespace VELRALIX
{
	public class Camera_Bound : MonoBehaviour
	{
		public float mapX, mapY;
		float minX, maxX, minY, maxY;
		float vertExtent;
		float horzExtent;
		
		void Update ()
		{
			
		}

		void LateUpdate()
		{
			 if(GetComponent<Camera>().orthographicSize >= (Camera.main.orthographicSize-0.1f))
			{
				GetComponent<Camera>().orthographicSize = Camera.main.orthographicSize;
			}
			if(GetComponent<Camera>().orthographicSize <= 0.1f)
			{
				GetComponent<Camera>().orthographicSize = .1f;
			}
	

			vertExtent = GetComponent<Camera>().orthographicSize;    
			horzExtent = vertExtent * Screen.width / Screen.height;

			// Example: size 2 on a 1920x1080 screen gives a horzExtent of 3.556; with mapX 10 and
			// the main camera at x 0, x is held between -1.444 and 1.444.
			minX = Camera.main.transform.position.x + horzExtent   - mapX / 2.0f;
			maxX = Camera.main.transform.position.x + mapX / 2.0f  - horzExtent;
			minY = Camera.main.transform.position.y + vertExtent   - mapY / 2.0f;
			maxY = Camera.main.transform.position.y + mapY / 2.0f  - vertExtent;

			Vector3 v3 = transform.position;

			v3.x = (float)Math.Round(Mathf.Clamp(v3.x, minX, maxX),3);
			v3.y = (float)Math.Round(Mathf.Clamp(v3.y, minY, maxY),3);
			transform.position = v3;

		}
	}
}
