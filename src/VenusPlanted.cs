using UnityEngine;

/// <summary>
/// A Venus rooted to the spot.
/// </summary>
public class VenusPlanted : Enemy
{
	protected override bool Moves { get { return false; } }
}
