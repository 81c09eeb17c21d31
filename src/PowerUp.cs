/*
 * A power-up that rises straight up on spawn, then walks right after its first landing. It shows
 * one of three graphics based on Julia's halo and wings. It can be re-launched by a Block.
 */
using UnityEngine;

public class PowerUp : PlatformerCharacter {

	public GameObject Halo;
	public GameObject Wings;
	public GameObject Life;

	protected override float WalkSpeed {
		get {
			return 2f;
		}
	}

	protected override float FallSpeed {
		get {
			return 2f;
		}
	}

	/// <summary>
	/// Zero fly speed means it never moves sideways while airborne.
	/// </summary>
	protected override float FlySpeed {
		get {
			return 0f;
		}
	}

	protected override float MaxJumpHeight {
		get {
			return 1f;
		}
	}
	
	protected override float JumpSpeed {
		get {
			return 2f;
		}
	}

	protected override void Awake ()
	{
		base.Awake ();

		// With no direction, Move gives an x offset of zero, so the opening jump is straight up at
		// most 1 unit.
		Direction = Directions.None;
		// Jump only takes effect if JumpState is Grounded.
		Jump ();
	}

	protected override void FixedUpdate()
	{
		base.FixedUpdate ();

		// No halo shows Halo, halo without wings shows Wings, and both show Life; wings without a
		// halo shows none of them.
		Halo.SetActive (!Shared.Instance.Julia.HaveHalo);
		Wings.SetActive (Shared.Instance.Julia.HaveHalo && !Shared.Instance.Julia.HaveWings);
		Life.SetActive (Shared.Instance.Julia.HaveWings && Shared.Instance.Julia.HaveHalo);

		// Undoes any flip Move applied, so the graphic never mirrors.
		Vector3 v = transform.localScale;
		v.x = LeftScaleX;
		transform.localScale = v;
	}

	protected override void OnLandedOn (CollidableObject other)
	{
		// Only the first landing changes direction, turning the spawn hop into walking right.
		if (Direction == Directions.None) {
			Direction = Directions.Right;
		}

		if (other is Julia) {
			// Landed on julia
			other.HitBy (this);
		}
	}

	public override void HitBy (CollidableObject other)
	{
		if (other is Block) {
			Jump ();
		}
	}

}
