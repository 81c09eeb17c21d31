/*
 * A solid block with no pass-through sides and no bounce given to others, which can bounce up by
 * BounceY and back at BounceSpeed, or break into a spawned debris object. While moving or
 * breaking, it sweeps its box collider along the path and calls HitBy on each collidable object it
 * touches. Bounce only sets the Up state, and FixedUpdate steps it through Up, Down and None.
 */
using UnityEngine;

public class Block : CollidableObject
{
	private const float BounceSpeed = 3f;
	private const float BounceY = 0.1f;
	public bool PowerUp;
	public bool PowerUpUsed;
	private BounceStates BounceState;
	private float StartY;
	private float TopY;

	public override BounceAmounts BounceAmount { get { return BounceAmounts.None; } }

	public override Sides PassThruSides { get { return Sides.None; } }


	public void Bounce()
	{
		// The rest height is captured only when idle, so bouncing again mid-bounce keeps the
		// original StartY and the block returns to its true resting place.
		if (BounceState == BounceStates.None)
		{
			StartY = transform.position.y;
			TopY = StartY + BounceY;
		}

		BounceState = BounceStates.Up;
	}

	public void Break()
	{
		BoxCollider2D col = GetComponent<BoxCollider2D>();
		Vector3 endpos = transform.position;

		endpos.y += BounceY;

		// Sweeps the collider one BounceY upward, so objects standing on the block are hit as they
		// would be by a bounce.
		int hit = Utils.HitTestPath2D((Vector2)transform.position + col.offset, (Vector2)endpos + col.offset, col.size, Utils.Hits);

		for (int i = 0; i < hit; i++)
		{
			RaycastHit2D hit2d = Utils.Hits[i];
			CollidableObject co = Utils.GetCollidableObject(hit2d.collider.gameObject);

			if (co == null)
			{
				continue;
			}

			co.HitBy(this);
		}

		// The debris copies the block's sprite tint and is destroyed after 2 seconds, while the
		// block itself is destroyed at once.
		GameObject parts = Instantiate(Shared.Instance.BlockParts);

		parts.SetActive(true);
		parts.transform.position = transform.position;

		SpriteRenderer sr = GetComponentInChildren<SpriteRenderer>();

		foreach (SpriteRenderer child in parts.GetComponentsInChildren<SpriteRenderer>())
		{
			child.color = sr.color;
		}

		Destroy(gameObject);
		Destroy(parts, 2);
	}

	void FixedUpdate()
	{
		if (BounceState == BounceStates.None)
		{
			return;
		}

		Vector3 endpos = transform.position;

		if (BounceState == BounceStates.Up)
		{
			// With a 0.02 s step, each step moves 0.06, so reaching TopY, which is 0.1 above the
			// start, takes two steps, the second one clamped.
			endpos.y += BounceSpeed * Time.deltaTime;

			if (endpos.y >= TopY)
			{
				endpos.y = TopY;
				BounceState = BounceStates.Down;
			}
		}
		else
		{
			endpos.y -= BounceSpeed * Time.deltaTime;

			if (endpos.y <= StartY)
			{
				endpos.y = StartY;
				BounceState = BounceStates.None;
			}
		}

		BoxCollider2D col = GetComponent<BoxCollider2D>();

		// The sweep runs from the current position to the new one before moving, so anything the
		// block moves into is hit.
		int hit = Utils.HitTestPath2D((Vector2)transform.position + col.offset, (Vector2)endpos + col.offset, col.size, Utils.Hits);

		for (int i = 0; i < hit; i++)
		{
			RaycastHit2D hit2d = Utils.Hits[i];
			CollidableObject co = Utils.GetCollidableObject(hit2d.collider.gameObject);

			if (co == null)
			{
				continue;
			}

			co.HitBy(this);
		}

		transform.position = endpos;
	}

	private enum BounceStates
	{
		None,
		Up,
		Down
	}
}
