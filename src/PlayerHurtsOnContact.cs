/*
 * Forwards any contact from Julia to her MadeContactWith, passing this collider; contacts from
 * anything else are ignored.
 */
using UnityEngine;

public class PlayerHurtsOnContact : OverlapCollider {
	
	public HurtableObject Owner = null;

	protected override void OnContact (CollidableObject other)
	{
		if (other is Julia) {
			Julia julia = (Julia)other;
			julia.MadeContactWith (this);
		}
	}
	
}
