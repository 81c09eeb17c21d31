using UnityEngine;

/// <summary>
/// Base class for platformer characters (enemies and player)
/// </summary>
public abstract class PlatformerCharacter : CollidableObject
{
	#region (de)Constructor

	protected PlatformerCharacter ()
	{
	}

	#endregion

	#region Methods

	/// <summary>
	/// Called when the platformer wakes up for the first time.
	/// </summary>
	protected virtual void Awake ()
	{
	}
	
	/// <summary>
	/// Called when the platformer is first added to a layer.
	/// </summary>
	protected virtual void Start ()
	{
	}

	/// <summary>
	/// Called when the platformer should update its position
	/// </summary>
	protected virtual void FixedUpdate ()
	{
		// Movement runs in the fixed step, so every speed below is in units per second, scaled by
		// Time.fixedDeltaTime.
		Move ();
	}
	
	/// <summary>
	/// Moves the platformer based on its set direction.
	/// </summary>
	protected virtual void Move ()
	{
		// Characters that don't move also skip gravity, collisions and animation.
		if (!Moves) {
			return;
		}
	
		float xOffset;
		if (Direction == Directions.Right) {
			// Walk or fly right
			if (JumpState == JumpStates.Grounded) {
				xOffset = WalkSpeed;
			}
			else {
				xOffset = FlySpeed;
			}
			// Facing right mirrors the graphic by negating LeftScaleX. Collider x offsets
			// elsewhere are multiplied by this scale so they follow the flip.
			Vector3 v = transform.localScale;
			v.x = -LeftScaleX;
			transform.localScale = v;
		}
		else if (Direction == Directions.Left) {
			// Walk or fly left
			if (JumpState == JumpStates.Grounded) {
				xOffset = -WalkSpeed;
			}
			else {
				xOffset = -FlySpeed;
			}
			Vector3 v = transform.localScale;
			v.x = LeftScaleX;
			transform.localScale = v;
		}
		else {
			// Don't walk or fly
			xOffset = 0f;
		}
	
		Vector3 pos = transform.position;
		if (xOffset != 0) {
			// At the default speed of 2.5 and a 0.02 s step, this advances 0.05 units per step.
			pos.x += xOffset * Time.fixedDeltaTime;
			if (pos.x < MinPosX) {
				pos.x = MinPosX;
			}
			else if (pos.x > MaxPosX) {
				pos.x = MaxPosX;
			}
		}

		// For Julia the horizontal move is applied first, so the vertical sweep below starts from
		// the already corrected x.
		if (this is Julia) {
			if (pos.x != transform.position.x) {
				// Update x pos for the sake of the colliders before computing the yPos
				MoveTo (pos);
				pos = transform.position;
			}
		}

		if (JumpState == JumpStates.Jumping) {
			// Rising in a jump
			float heightNow = (pos.y - JumpStartY);
			// The rise slows as it nears the top. With MaxJumpHeight 5 and 2 already climbed, the
			// factor is 0.6, giving 20 * 0.02 * 0.6 = 0.24 units this step.
			float heightLeftFactor = 1f - (heightNow / MaxJumpHeight);
			if (heightLeftFactor < 0.2f) {
				// Round up so jump doesn't get too slow
				heightLeftFactor = 0.2f;
			}
			pos.y += JumpSpeed * Time.fixedDeltaTime * heightLeftFactor;
			// This tests the height from before this step's rise, so the snap to the exact top
			// happens on the step after the top is crossed.
			if (heightNow >= MaxJumpHeight) {
				// Reached the top of a jump
				pos.y = JumpStartY + MaxJumpHeight;
				JumpState = JumpStates.Gliding;
				GlideStartTime = Time.time;
			}
		}
		else if (JumpState == JumpStates.Bouncing) {
			// Rising in a bounce
			float heightNow = (pos.y - JumpStartY);
			// Same easing as a jump, but toward the height chosen by the last Bounce call.
			float heightLeftFactor = 1f - (heightNow / ThisBounceHeight);
			if (heightLeftFactor < 0.2f) {
				// Round up so jump doesn't get too slow
				heightLeftFactor = 0.2f;
			}
			pos.y += JumpSpeed * Time.fixedDeltaTime * heightLeftFactor;
			if (heightNow >= ThisBounceHeight) {
				// Reached the top of a bounce
				pos.y = JumpStartY + ThisBounceHeight;
				JumpState = JumpStates.Gliding;
				GlideStartTime = Time.time;
			}
		}
		else if (JumpState == JumpStates.Gliding) {
			// Already reached the top of a jump or bounce and waiting before falling
			if (Time.time - GlideStartTime >= MaxGlideTime) {
				// Just wait here until a certain amount of time has elapsed
				JumpState = JumpStates.Falling;
			}
		}
		else {
			// Falling to the ground
			pos.y -= FallSpeed * Time.fixedDeltaTime;
			// This branch also runs while Grounded. The character keeps sweeping downward every
			// step, and finding nothing underneath turns it to Falling.
			bool landedOnSomething = false;
			// The last collider is always treated as the feet.
			BoxCollider2D col = Colliders [Colliders.Length - 1];
			Vector2 colOffset = col.offset;
			colOffset.x *= transform.localScale.x;
			// Sweeps the feet box from the current position to the fallen one, with its x offset
			// mirrored to the facing.
			int numHits = Utils.HitTestPath2D ((Vector2)transform.position + colOffset, (Vector2)pos + colOffset, col.size, Utils.Hits);
			for (int index = 0; index < numHits; index++) {
				RaycastHit2D hit = Utils.Hits [index];
				CollidableObject other = Utils.GetCollidableObject (hit.collider.gameObject);
				if (other == null) {
					// Always allow collision with non-CollidableObjects
					continue;
				}
				if (!CollidesWith (other)) {
					// Not one that collides
					continue;
				}
				Sides side = Utils.NormalToSide (hit.normal);
				if (side == Sides.Bottom) {
					// Landed on a foot collider
					if ((other.PassThruSides & Sides.Top) != Sides.Top) {
						BoxCollider2D boxCol = hit.collider.GetComponent<BoxCollider2D> ();
						float contactTopY = hit.transform.position.y + boxCol.offset.y + (boxCol.size.y / 2f);
						float myBottomY = pos.y + col.offset.y - (col.size.y / 2f);
						// Lifts the feet to 0.01 above the contact's top. A contact top at 1.0 and
						// feet at 0.95 give a 0.06 lift. Only upward corrections are applied.
						float change = contactTopY - myBottomY + 0.01f;
						if (change > 0) {
							pos.y += change;
						}
						landedOnSomething = true;
						OnLandedOn (other);
					}
				}
			}
			if (landedOnSomething) {
				// Only the change from Falling to Grounded calls OnGrounded, so it fires once per
				// landing.
				if (JumpState == JumpStates.Falling) {
					JumpState = JumpStates.Grounded;
					OnGrounded ();
				}
			}
			else {
				if (JumpState == JumpStates.Grounded) {
					JumpState = JumpStates.Falling;
				}
			}
	
			// Returns before MoveTo, so the dying character's position is not updated.
			if (!Shared.Level.UnlimitedY && pos.y < -3.5f) {
				// Kill if they walk off of the bottom of the screen
				Die (true);
				return;
			}
		}

		MoveTo (pos);
	
		// Each state prefers its own clip and falls back to Walk when the model has none. Idle
		// plays only when grounded and not moving sideways.
		if (JumpState == JumpStates.Jumping || JumpState == JumpStates.Gliding || JumpState == JumpStates.Bouncing) {
			if (GetComponent<Animation> () ["Jump"] != null) {
				GetComponent<Animation> ().Play ("Jump");
			}
			else if (GetComponent<Animation> () ["Walk"] != null) {
				GetComponent<Animation> ().Play ("Walk");
			}
		}
		else if (JumpState == JumpStates.Falling) {
			if (GetComponent<Animation> () ["Fall"] != null) {
				GetComponent<Animation> ().Play ("Fall");
			}
			else if (GetComponent<Animation> () ["Walk"] != null) {
				GetComponent<Animation> ().Play ("Walk");
			}
		}
		else if (xOffset != 0) {
			if (GetComponent<Animation> () ["Walk"] != null) {
				GetComponent<Animation> ().Play ("Walk");
			}
		}
		else if (GetComponent<Animation> () ["Idle"] != null) {
			GetComponent<Animation> ().Play ("Idle");
		}
	}
	
	/// <summary>
	/// Start a jump.
	/// </summary>
	protected void Jump ()
	{
		// JumpStartY becomes the base the jump height is measured from.
		if (JumpState != JumpStates.Grounded) {
			// Already in the air
			return;
		}
		JumpState = JumpStates.Jumping;
		JumpStartY = transform.position.y;
	}
	
	/// <summary>
	/// Start gliding.
	/// </summary>
	protected void Glide ()
	{
		// Only cuts a rising jump short. Bounces and other states are left alone.
		if (JumpState != JumpStates.Jumping) {
			return;
		}
		JumpState = JumpStates.Gliding;
		GlideStartTime = Time.time;
	}
	
	/// <summary>
    /// Start bouncing.
    /// </summary>
    protected void Bounce (BounceAmounts bounceAmount)
	{
		// A bounce can start from any state, even mid-air, and measures its height from here. An
		// amount other than Small or Large keeps the previous bounce height.
		if (bounceAmount == BounceAmounts.None) {
			return;
		}
		if (bounceAmount == BounceAmounts.Small) {
			ThisBounceHeight = SmallBounceHeight;
		}
		else if (bounceAmount == BounceAmounts.Large) {
			ThisBounceHeight = LargeBounceHeight;
		}
		
		JumpStartY = transform.position.y;
		JumpState = JumpStates.Bouncing;
	}
	
	/// <summary>
    /// Called when, in the Move method, the platformer has detected a collision.
    /// </summary>
    /// <param name="other">The collided object.</param>
    /// <returns>True if the collision between the two objects should occur, or false to have the collision pass through.</returns>
	protected virtual bool CollidesWith (CollidableObject other)
	{
		// All classes will make their own determinations of what they can and can't collide with
		// This method is only used in platformer to platformer collisions here
		return true;
	}

	/// <summary>
	/// Called when the platformer hits the ground after jumping.
	/// </summary>
	protected virtual void OnGrounded ()
	{
	}
	
	/// <summary>
	/// Called when the platformer hits it's head on something.
	/// </summary>
	/// <param name='other'>The collided object.</param>
	protected virtual void OnHitHeadOn (CollidableObject other)
	{
	}
	
	/// <summary>
    /// Called when the platformer has landed on other object.
    /// This is called from the perspective of the object being landed on.
    /// </summary>
    /// <param name="other">The platformer landing on us.</param>
	protected virtual void OnLandedOn (CollidableObject other)
	{
	}

	/// <summary>
	/// Called on any collision on any side.
	/// </summary>
	protected virtual void OnSideCollisionWith (CollidableObject other, Sides side)
	{
	}

	/// <summary>
	/// Kill the platformer.
	/// </summary>
	/// <param name='fatal'>Indicates if the character is actually dying
	/// (not fatal for a since-recovered monster for e.g.).</param>
	public virtual void Die (bool fatal)
	{
	}
	
	/// <summary>
    /// Sets the platformer to a position, not allowing it to overlap with any other platformers on the way.
    /// Sets the direction of the platformer to the opposite direction of collision with another platformer.
    /// </summary>
    /// <param name="pos">The position to move to.</param>
	public virtual void MoveTo (Vector3 pos)
	{
		// Every collider sweeps to the requested position. Corrections go into pos, so later
		// colliders still sweep toward the original target.
		Vector3 prevPos = pos;
		bool hitHead = false;

		for (int colliderIndex = 0; colliderIndex < Colliders.Length; colliderIndex++) {
			// Colliders are distinguished by BoxCollider size; the BoxColliders themselves can't be used (they're different instances?)
			BoxCollider2D collider = Colliders [colliderIndex];
			Vector2 colliderOffset = collider.offset;
			colliderOffset.x *= transform.localScale.x;
			int numberOfHits = Utils.HitTestPath2D ((Vector2)transform.position + colliderOffset, (Vector2)prevPos + colliderOffset, collider.size, Utils.Hits);
			for (int index = 0; index < numberOfHits; ++index) {
				RaycastHit2D hit = Utils.Hits [index];
				CollidableObject other = Utils.GetCollidableObject (hit.collider.gameObject);
				if (other == null) {
					continue;
				}
				if (!CollidesWith (other)) {
					continue;
				}
				// Ends the move at once, leaving the character where it was.
				if (other.KillsOnContact) {
					// Collided with something that only knows how to kill us
					Die (true);
					return;
				}
				// Level completion does not stop the move; the remaining hits are still handled.
				if (other is WinZone) {
					Shared.Instance.OnLevelComplete ();
				}
				else if (other.HurtsPlayerAnyDirection) {
					HitBy (other);
				}
				else {
					Sides side = Utils.NormalToSide (hit.normal);
					// Both parties are told about the hit, the other one with the mirrored side.
					if (side == Sides.Right) {
						OnSideCollisionWith (other, side);
						if (other is PlatformerCharacter) {
							(other as PlatformerCharacter).OnSideCollisionWith (this, Sides.Left);
						}
						if ((other.PassThruSides & Sides.Left) != Sides.Left) {
							BoxCollider2D boxCol = hit.collider.GetComponent<BoxCollider2D> ();
							Vector2 boxColOffset = boxCol.offset;
							boxColOffset.x *= hit.transform.localScale.x;
							float contactLeftX = hit.transform.position.x + boxColOffset.x - (boxCol.size.x / 2f);
							float myRightX = pos.x + colliderOffset.x + (collider.size.x / 2f);
							// Puts our right edge 0.01 left of the contact's left edge and turns
							// us to walk away from it.
							float change = myRightX - contactLeftX + 0.01f;
							pos.x -= change;
							Direction = Directions.Left;
						}
					}
					else if (side == Sides.Left) {
						OnSideCollisionWith (other, side);
						if (other is PlatformerCharacter) {
							(other as PlatformerCharacter).OnSideCollisionWith (this, Sides.Right);
						}
						if ((other.PassThruSides & Sides.Right) != Sides.Right) {
							BoxCollider2D boxCol = hit.collider.GetComponent<BoxCollider2D> ();
							Vector2 boxColOffset = boxCol.offset;
							boxColOffset.x *= hit.transform.localScale.x;
							float contactRightX = hit.transform.position.x + boxColOffset.x + (boxCol.size.x / 2f);
							float myLeftX = pos.x + colliderOffset.x - (collider.size.x / 2f);
							// Mirror of the right-side case: our left edge ends 0.01 past the
							// contact's right edge.
							float change = contactRightX - myLeftX + 0.01f;
							pos.x += change;
							Direction = Directions.Right;
						}
					}
					else if (side == Sides.Top) {
						// Only use top/feet colliders for checking things above us, not to the side of us
						if (colliderIndex == 0) {
							// Hit our head on something
							if ((other.PassThruSides & Sides.Bottom) != Sides.Bottom) {
								// That thing we hit our head on collides with our head
								BoxCollider2D boxCol = hit.collider.GetComponent<BoxCollider2D> ();
								// Pushes the head to 0.01 below the contact's bottom edge. Only
								// downward corrections are applied.
								float contactBottomY = hit.transform.position.y + boxCol.offset.y - (boxCol.size.y / 2f);
								float myTopY = pos.y + collider.offset.y + (collider.size.y / 2f);
								float change = myTopY - contactBottomY + 0.01f;
								if (change > 0) {
									pos.y -= change;
								}
								if (JumpState == JumpStates.Jumping || JumpState == JumpStates.Bouncing) {
									// Stop a jump or bouncing to gliding because we've hit our head on something
									hitHead = true;
									OnHitHeadOn (other);
								}
							}
							// The platformer above is told it was landed on even when its bottom
							// lets us pass through.
							if (other is PlatformerCharacter) {
								(other as PlatformerCharacter).OnLandedOn (this);
							}
						}
					}
					else if (side == Sides.Bottom) {
						// Only use top/feet colliders for checking things below us, not to the side of us
						if (colliderIndex == Colliders.Length - 1) {
							// Landed on something
							if (JumpState == JumpStates.Jumping || JumpState == JumpStates.Gliding || JumpState == JumpStates.Bouncing) {
								// Don't think we've landed if we're jumping or gliding
								continue;
							}
							if ((other.PassThruSides & Sides.Top) != Sides.Top) {
								BoxCollider2D boxCol = hit.collider.GetComponent<BoxCollider2D> ();
								float contactTopY = hit.transform.position.y + boxCol.offset.y + (boxCol.size.y / 2f);
								float myBottomY = pos.y + collider.offset.y - (collider.size.y / 2f);
								float change = contactTopY - myBottomY + 0.01f;
								if (change > 0) {
									pos.y += change;
								}
							}
							// Called even when the contact's top lets us pass through.
							OnLandedOn (other);
						}
					}
				}
			}
		}

		// Set after every collider is handled, so a head hit turns a rise into a glide, which
		// falls once MaxGlideTime has passed.
		if (hitHead) {
			JumpState = JumpStates.Gliding;
			GlideStartTime = Time.time;
		}

		// The only write of the corrected position; nothing moves until every hit is resolved.
		transform.position = pos;
	}
	
	/// <summary>
    /// Determines if the given collider is one that we use as our lower colliders.
    /// </summary>
    /// <param name="collider">The collider to check against.</param>
    /// <returns>True if the given collider is one that we use as our feet colliders.</returns>
	public virtual bool IsFeet (Collider2D collider)
	{
		// With no colliders, nothing counts as feet.
		if (Colliders == null || Colliders.Length == 0) {
			return false;
		}
		return collider == Colliders [Colliders.Length - 1];
	}

	#endregion

	#region Properties

	/// <summary>
    /// Gets the speed of the platformer when walking.
    /// </summary>
    /// <value>The speed of the platformer when walking.</value>
	protected virtual float WalkSpeed {
		get {
			return 2.5f;
		}
	}

	/// <summary>
    /// Gets the speed of the platformer when flying.
    /// </summary>
    /// <value>The speed of the platformer when flying.</value>
	protected virtual float FlySpeed {
		get {
			return 2.5f;
		}
	}

	/// <summary>
    /// Gets the speed of the platformer when falling down without jumping.
    /// </summary>
    /// <value>The speed of the platformer when falling down without jumping.</value>
	protected virtual float FallSpeed {
		get {
			return 12f;
		}
	}

	/// <summary>
    /// Gets the maximum height of a jump for the platformer.
    /// </summary>
    /// <value>The maximum height of a jump for the platformer.</value>
	protected virtual float MaxJumpHeight {
		get {
			return 5f;
		}
	}

	/// <summary>
    /// Gets the speed of a jump for the platformer.
    /// </summary>
    /// <value>The speed of a jump for the platformer.</value>
	protected virtual float JumpSpeed {
		get {
			return 20f;
		}
	}

	/// <summary>
    /// Gets the maximum time of a glide for the platformer.
    /// </summary>
    /// <value>The maximum time of a glide for the platformer.</value>
	protected virtual float MaxGlideTime {
		get {
			return 0.1f;
		}
	}

	/// <summary>
    /// Gets the min allowed x position.
    /// </summary>
    /// <value>The min allowed x position.</value>
	protected virtual float MinPosX {
		get {
			// Unbounded by default; subclasses override this and MaxPosX to clamp x.
			return float.MinValue;
		}
	}

	/// <summary>
    /// Gets the max allowed x position.
    /// </summary>
    /// <value>The max allowed x position.</value>
	protected virtual float MaxPosX {
		get {
			return float.MaxValue;
		}
	}

	/// <summary>
    /// Gets the height of a small bounce.
    /// </summary>
    /// <value>The height of a small bounce.</value>
	protected virtual float SmallBounceHeight {
		get {
			return 1.5f;
		}
	}

	/// <summary>
    /// Gets the height of a large bounce.
    /// </summary>
    /// <value>The height of a large bounce.</value>
	protected virtual float LargeBounceHeight {
		get {
			return 3f;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="PlatformerCharacter"/> moves.
	/// </summary>
	/// <value><c>true</c> if it moves; otherwise, <c>false</c>.</value>
	protected virtual bool Moves {
		get {
			return true;
		}
	}

	/// <summary>
    /// Gets the x scalar to use in flipping the character graphic.
    /// This needs to invert with Julia when she flips.
    /// </summary>
    /// <value>The x scalar to use in flipping the character graphic.</value>
	protected virtual float LeftScaleX {
		// Facing left uses this value as localScale.x; facing right uses its negation.
		get {
			return 1f;
		}
	}

	/// <summary>
    /// Gets the x scalar to use in flipping the character's body graphic.
    /// This needs to invert with Julia when she flips.
    /// </summary>
    /// <value>The x scalar to use in flipping the character's body graphic.</value>
	protected virtual float BodyLeftScaleX {
		get {
			return 1f;
		}
	}

	#endregion

	#region Fields

	private float JumpStartY;
	private float GlideStartTime;
	private float ThisBounceHeight;

	protected JumpStates JumpState;
	/// <summary>
	/// Characters face left until something turns them.
	/// </summary>
	protected Directions Direction = Directions.Left;

	#endregion
}
