using UnityEngine;

public class DeadZone : CollidableObject
{
	/// <summary>
	/// Makes contact with this area kill, because KillsOnContact returns true.
	/// </summary>
	public override bool KillsOnContact { get { return true; } }
}
