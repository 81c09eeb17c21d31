/*
 * Sets this layer's local x and y to the main camera's local position times minus Speed, keeping
 * its z.
 */
using UnityEngine;

public class BackgroundLayer : MonoBehaviour
{
	public Vector2 Speed;

	void LateUpdate()
	{
		Vector3 pos = transform.localPosition;

		pos.x = Camera.main.transform.localPosition.x * -Speed.x;
		pos.y = Camera.main.transform.localPosition.y * -Speed.y;

		transform.localPosition = pos;
	}
}
