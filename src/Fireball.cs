/*
 * Projectile that moves horizontally at 4 units/s in the direction its x scale faces, where -1
 * moves right, and hurts the player from any direction. When Guided and Julia is still ahead of
 * it, it also eases toward her y at a third of that speed. Each step it sweeps every collider
 * along the path and calls HitBy only on Julia.
 */
using UnityEngine;

public class Fireball : CollidableObject
{
	private const float Speed = 4f;
	public bool Guided;

	public override bool HurtsPlayer { get { return true; } }

	public override bool HurtsPlayerAnyDirection { get { return true; } }

	void FixedUpdate()
	{
		float left = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		float right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
		float speed;

		if (transform.localScale.x == -1)
		{
			speed = Speed;
		}
		else
		{
			speed = -Speed;
		}

		Vector3 endpos = transform.position;

		if (Guided)
		{
			if ((transform.localScale.x == -1 && Shared.Instance.Julia.transform.position.x > endpos.x) || (transform.localScale.x != -1 && Shared.Instance.Julia.transform.position.x < endpos.x))
			{
				endpos.y = Mathf.MoveTowards(endpos.y, Shared.Instance.Julia.transform.position.y, Speed / 3f * Time.fixedDeltaTime);
			}
		}

		endpos.x += speed * Time.fixedDeltaTime;

		// It is removed once more than 30 units beyond either side of the view, checked against
		// the position before this step's move.
		if (transform.position.x > right + 30 || transform.position.x < left - 30)
		{
			Destroy(gameObject);
			return;
		}

		for (int i = 0; i < Colliders.Length; i++)
		{
			BoxCollider2D col = Colliders[i];
			Vector2 colOffset = col.offset;

			// Mirrors the collider offset to match the flipped scale.
			colOffset.x *= transform.localScale.x;

			int hit = Utils.HitTestPath2D((Vector2)transform.position + colOffset, (Vector2)endpos + colOffset, col.size, Utils.Hits);

			for (int j = 0; j < hit; j++)
			{
				RaycastHit2D hit2d = Utils.Hits[j];
				CollidableObject co = Utils.GetCollidableObject(hit2d.collider.gameObject);

				if (co == null)
				{
					continue;
				}

				if (co is Julia)
				{
					co.HitBy(this);
				}
			}
		}

		transform.position = endpos;
	}
}
