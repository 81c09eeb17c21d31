/*
 * Base for objects in the collision system, whose defaults are pass-through on all sides, a small
 * bounce and no harm. Subclasses override these and react to contact through HitBy, which does
 * nothing here.
 */
using UnityEngine;

public abstract class CollidableObject : PlatformerGameObject
{
	public BoxCollider2D[] Colliders;

	public virtual Sides PassThruSides { get { return Sides.All; } }

	public virtual BounceAmounts BounceAmount { get { return BounceAmounts.Small; } }

	public virtual bool HurtsPlayer { get { return false; } }

	public virtual bool HurtsPlayerAnyDirection { get { return false; } }

	public virtual bool KillsOnContact { get { return false; } }

	public virtual void HitBy(CollidableObject other)
	{
	}
}
