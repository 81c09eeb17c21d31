/*
 * Overlap kills Julia non-fatally; all other collidables are ignored.
 */
using UnityEngine;

public class HurtsPlayerOnContact : OverlapCollider
{
	protected override void OnContact(CollidableObject other)
	{
		if (other is Julia) {
			var julia = (Julia)other;
			julia.Die(false);
		}
	}
}
