using UnityEngine;

/// <summary>
/// Takes a hit each time Julia stomps its PlayerHurtsOnContact area, and goes when none are left.
/// </summary>
public class Boss : HurtableObject
{
	public int HitsLeft = 3;

	public override void Hurt()
	{
		Shared.Instance.PlaySmashClip();
		HitsLeft--;
		if (HitsLeft <= 0) {
			Destroy(gameObject);
		}
	}
}
