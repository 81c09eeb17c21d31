/*
 * Base enemy that starts hidden and without colliders. When Asleep, it wakes once it comes within
 * 5 units of the camera view, then runs the character physics until it is killed or goes far off
 * screen. Killed disables colliders, plays the Die animation and mirrors the body away from the
 * hit side. UpdateSpawnState waits for that animation to finish, then destroys the object. Enemies
 * ignore each other in collisions, and landing on Julia hits her.
 */
using UnityEngine;

public abstract class Enemy : PlatformerCharacter
{
	protected SpawnStates SpawnState;

	public override bool HurtsPlayer { get { return true; } }
    
	protected override void Awake()
	{
		base.Awake();

		// It stays invisible and unhittable until WakeUp turns these back on.
		foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>())
		{
			renderer.enabled = false;
		}

		foreach (BoxCollider2D col in GetComponentsInChildren<BoxCollider2D>())
		{
			col.enabled = false;
		}
	}

	protected override bool CollidesWith(CollidableObject other)
	{
		if (other.GetComponent<Enemy>() != null)
		{
			return false;
		}

		return true;
	}

	public override void HitBy(CollidableObject other)
	{
		// left is true when the block is to the enemy's left, or when Julia's x scale is -1.
		if (other is Block)
		{
			Killed(other.transform.position.x < transform.position.x);
		}
		else if (other is Julia)
		{
			Killed(other.transform.localScale.x == -1);
		}
	}

	protected override void FixedUpdate()
	{
		UpdateSpawnState();

		if (SpawnState != SpawnStates.Awake)
		{
			return;
		}

		base.FixedUpdate();

		// Rechecks after the base step, so a state change made during it skips the off-screen
		// test.
		if (SpawnState != SpawnStates.Awake)
		{
			return;
		}

		// Destroy if off screen
		float left = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		float right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
		float top = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y;
		float bottom = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
		Vector3 pos = transform.position;

		// The enemy is removed once it is more than 30 units past either side, or 20 above or
		// below the view.
		if (pos.x > right + 30 || pos.x < left - 30 || pos.y < bottom - 20 || pos.y > top + 20)
		{
			Die(true);
			return;
		}
	}

	protected virtual void UpdateSpawnState()
	{
		if (SpawnState == SpawnStates.Dying)
		{
			// Waits until the Die animation finishes, then restores the body's x scale and
			// destroys the object.
			if (GetComponent<Animation>().IsPlaying("Die"))
			{
				return;
			}

			Vector3 scale = transform.FindChild("Body").localScale;

			scale.x = BodyLeftScaleX;
			transform.FindChild("Body").localScale = scale;
			Die(true);
			return;
		}

		float left = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x;
		float right = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x;
		float top = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y;
		float bottom = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).y;
		
		if (SpawnState == SpawnStates.Asleep)
		{
			// It stays asleep outside a 5-unit margin; for example, with the right edge at x=20,
			// it wakes at x<=25.
			if (transform.position.x > right + 5 || transform.position.x < left - 5 || transform.position.y < bottom - 5 || transform.position.y > top + 5)
			{
				return;
			}

			WakeUp();
		}
	}

	public override void Die(bool fatal)
	{
		Destroy(gameObject);
	}

	protected override void OnLandedOn(CollidableObject other)
	{
		if (other is Julia)
		{
			other.HitBy(this);
		}
	}

	protected virtual void WakeUp()
	{
		SpawnState = SpawnStates.Awake;

		foreach (BoxCollider2D col in GetComponentsInChildren<BoxCollider2D>())
		{
			col.enabled = true;
		}

		foreach (SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>())
		{
			renderer.enabled = true;
		}

		// Faces toward Julia when waking, then detaches from its parent so later parent movement
		// no longer carries it.
		if (transform.position.x > Shared.Instance.Julia.transform.position.x)
		{
			Direction = Directions.Left;
		}
		else
		{
			Direction = Directions.Right;
		}

		transform.parent = null;
	}

	public virtual void Killed(bool left)
	{
		foreach (BoxCollider2D col in GetComponentsInChildren<BoxCollider2D>())
		{
			col.enabled = false;
		}

		SpawnState = SpawnStates.Dying;
		GetComponent<Animation>().Play("Die");

		Transform body = transform.FindChild("Body");
		Vector3 scale = body.localScale;
		Vector3 localScale = transform.localScale;

		// A localScale.x of -LeftScaleX marks the facing that gets flipped. For example, left=true
		// with x at -LeftScaleX sets x to LeftScaleX and mirrors the body to -BodyLeftScaleX.
		if (left)
		{
			if (localScale.x == -LeftScaleX)
			{
				localScale.x = LeftScaleX;
				scale.x = -BodyLeftScaleX;
			}
			else
			{
				scale.x = BodyLeftScaleX;
			}
		}
		else
		{
			if (localScale.x == -LeftScaleX)
			{
				scale.x = BodyLeftScaleX;
			}
			else
			{
				localScale.x = -LeftScaleX;
				scale.x = -BodyLeftScaleX;
			}
		}

		transform.localScale = localScale;
		body.localScale = scale;

		// Julia is told about every kill.
		Shared.Instance.Julia.OnKilled(this);
	}
}
