/*
 * In each LateUpdate, moves the object to the world point under a chosen screen corner or edge
 * center, as seen by the main camera, while keeping its own z.
 */
using UnityEngine;

public class DockToScreen : MonoBehaviour
{
	public Corners Corner;

	void LateUpdate()
	{
		Vector3 pos;

		if (Corner == Corners.TopLeft)
		{
			pos = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0));
		}
		else if (Corner == Corners.TopCenter)
		{
			// Screen.width / 2 is integer division, so an odd width rounds the center down by half
			// a pixel.
			pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height, 0));
		}
		else if (Corner == Corners.TopRight)
		{
			pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
		}
		else if (Corner == Corners.BottomLeft)
		{
			pos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
		}
		else if (Corner == Corners.BottomCenter)
		{
			pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, 0, 0));
		}
		else
		{
			// BottomRight, and any value not matched above, lands here at the bottom-right screen
			// corner.
			pos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		}

		pos.z = transform.position.z;
		transform.position = pos;
	}

	public enum Corners
	{
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight,
		TopCenter,
		BottomCenter
	}
}
