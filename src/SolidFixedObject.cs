using UnityEngine;

/// <summary>
/// Ground and walls: solid from every side, with no bounce.
/// </summary>
public class SolidFixedObject : CollidableObject
{
	public override Sides PassThruSides { get { return Sides.None; } }

	public override BounceAmounts BounceAmount { get { return BounceAmounts.None; } }
}
