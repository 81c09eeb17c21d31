/*
 * Drifts horizontally at Speed and wraps within a band 10 units wider than the camera view on each
 * side, so it reappears at the opposite edge.
 */
using UnityEngine;

public class Cloud : MonoBehaviour
{
	public float Speed = 0.3f;

	void LateUpdate()
	{
		float left = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x - 10f;
		float right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x + 10f;
		float diff = right - left;

		Vector3 pos = transform.position;

		pos.x += Speed * Time.deltaTime;

		while (pos.x < left)
		{
			pos.x += diff;
		}

		while (pos.x > right)
		{
			pos.x -= diff;
		}

		transform.position = pos;
	}
}
