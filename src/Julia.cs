/*
 * The player character, built on PlatformerCharacter. Each FixedUpdate refreshes the lives and
 * score labels and advances the death and respawn sequence. It then turns InputManager flags into
 * direction, jump and glide, runs the base movement, and moves the camera after her. Power-ups
 * stack as halo, then wings, then an extra life. Non-fatal damage strips wings first, then the
 * halo, and only then kills. Stomping enemies scores more for each kill in the same jump.
 */
using UnityEngine;

public class Julia : PlatformerCharacter
{
	private const int StartLives = 5;

	public GameObject LeftSprite;
	public GameObject RightSprite;
	public GameObject JumpSprite;
	public GameObject HaloSprite;
	public GameObject WingLeft;
	public GameObject WingRight;
	public GameObject PowerUp;
	public TextMesh LivesText;
	public TextMesh ScoreText;
	public GameObject PointsEarned;

	public int Lives { get; set; }
	public int Score { get; set; }

	/// <summary>
	/// Per-step flags so several blocks struck in one physics step play the hit or break sound
	/// once.
	/// </summary>
	private bool HitBlockThisUpdate, BrokeBlockThisUpdate;
	/// <summary>
	/// 0 while alive; -1 once Die has started a death that FixedUpdate has not yet handled;
	/// otherwise the Time.time of death.
	/// </summary>
	private float TimeOfDeath;
	private int KillsThisJump;

	/// <summary>
	/// Horizontal limits are the screen edges in world units, inset by 0.4.
	/// </summary>
	protected override float MinPosX { get { return Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0)).x + 0.4f; } }
	protected override float MaxPosX { get { return Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0)).x - 0.4f; } }
	protected override float WalkSpeed { get { return 5; } }
	protected override float FlySpeed { get { return 5; } }
	protected override float LeftScaleX { get { return -1; } }
	/// <summary>
	/// Wings raise the jump height from 5 to 8 and slow the fall from 12 to 8.
	/// </summary>
	protected override float MaxJumpHeight { get { return HaveWings ? 8 : 5; } }
	protected override float FallSpeed { get { return HaveWings ? 8 : 12; } }

	public bool HaveWings
	{
		get { return WingLeft.activeInHierarchy; }
		set { WingLeft.SetActive(value); WingRight.SetActive(value); }
	}

	public bool HaveHalo
	{
		get { return HaloSprite.activeInHierarchy; }
		set { HaloSprite.SetActive(value); }
	}

	protected override void Awake()
	{
		base.Awake();
		Lives = StartLives;
		// Separate layers let Blink, Breathe and FlapWings run continuously while other clips play
		// over them; Hurt and ResetHurt share layer 4.
		GetComponent<Animation>()["Blink"].layer = 1;
		GetComponent<Animation>().Play("Blink");
		GetComponent<Animation>()["Breathe"].layer = 2;
		GetComponent<Animation>().Play("Breathe");
		GetComponent<Animation>()["ResetDie"].layer = 3;
		GetComponent<Animation>()["Hurt"].layer = 4;
		GetComponent<Animation>()["ResetHurt"].layer = 4;
		GetComponent<Animation>()["Walk"].speed = 1.5f;
		GetComponent<Animation>()["FlapWings"].layer = 5;
		GetComponent<Animation>().Play("FlapWings");
	}
	
	protected override void Start()
	{
		base.Start();
	}
	
	protected override void FixedUpdate()
	{
		LivesText.text = Lives.ToString();
		ScoreText.text = Score.ToString("n0");

		if (TimeOfDeath != 0) {
			// On the first step after Die the time is recorded, the Die clip plays, and the game
			// ends if no lives remain. The step then returns, skipping movement.
			if (TimeOfDeath == -1) {
				TimeOfDeath = Time.time;
				GetComponent<Animation>().Stop();
				GetComponent<Animation>().Play("Die");
				if (Lives == 0)
					Shared.Instance.GameOver();
				return;
			}
			if (Lives == 0)
				return;
			// Stays down for 2 seconds before respawning.
			if (TimeOfDeath + 2 > Time.time)
				return;
			// Respawn clears latched input so a queued press does not fire at once. Replaying Hurt
			// makes Die(false) ignore hits while that clip runs.
			TimeOfDeath = 0;
			JumpState = JumpStates.Grounded;
			InputManager.PressedJump = false;
			InputManager.PressedFire = false;
			GetComponent<Animation>().Stop();
			GetComponent<Animation>().Play("ResetDie");
			GetComponent<Animation>().Play("Blink");
			GetComponent<Animation>().Play("Breathe");
			GetComponent<Animation>().Play("Hurt");
			GetComponent<Animation>().Play("FlapWings");
			// Lives drop at respawn, not at death, so a death with Lives at 0 is game over.
			// Starting from 5, the sixth death ends the game.
			Lives--;
			// With checkpoints she returns to a Checkpoint collider at her current position; if
			// none is there, the level restarts.
			if (Shared.Level.UseCheckpoints) {
				var count = Physics2D.OverlapPointNonAlloc(transform.position, Utils.Hits3);
				bool found = false;
				for (var j = 0; j < count; ++j) {
					var other = Utils.Hits3[j];
					if (other.GetComponent<Checkpoint>() != null) {
						transform.position = new Vector3(other.transform.position.x, other.transform.position.y, transform.position.z);
						found = true;
						break;
					}
				}
				if (!found)
					Shared.Instance.Restart();
			} else {
				// Without checkpoints she is placed at y 1.4 and stepped 5 units left at a time
				// until a downward ray hits a SolidFixedObject and no Block lies within radius 2.
				// For example, a death at x 23 tries 23, 18, 13 and so on. The search stops once x
				// goes below 0.
				transform.position = new Vector3(transform.position.x, 1.4f, transform.position.z);
				while (true) {
					bool gnd = false;
					var count = Physics2D.RaycastNonAlloc(transform.position, new Vector2(0, -1), Utils.Hits);
					for (var j = 0; j < count; ++j) {
						var hit = Utils.Hits[j];
						if (hit.collider.gameObject.GetComponent<SolidFixedObject>()) {
							gnd = true;
							break;
						}
					}
					if (gnd) {
						count = Physics2D.OverlapCircleNonAlloc(transform.position, 2, Utils.Hits3);
						for (var j = 0; j < count; ++j) {
							var hit = Utils.Hits3[j];
							if (hit.gameObject.GetComponent<Block>()) {
								gnd = false;
								break;
							}
						}
						if (gnd)
							break;
					}
					transform.position = new Vector3(transform.position.x - 5, transform.position.y, transform.position.z);
					if (transform.position.x < 0)
						break;
				}
			}
		}

		// Right wins when both directions are held.
		if (InputManager.Right)
			Direction = Directions.Right;
		else if (InputManager.Left)
			Direction = Directions.Left;
		else
			Direction = Directions.None;

		// Consumes the latched press so one tap gives exactly one Jump call.
		if (InputManager.PressedJump) {
			InputManager.PressedJump = false;
			Jump();
		}

		if (!InputManager.Jump && JumpState == JumpStates.Jumping)
			Glide();

		// Cleared once per step, so within a step each block sound plays at most once.
		HitBlockThisUpdate = BrokeBlockThisUpdate = false;
		base.FixedUpdate();

		// The camera x follows her. The camera y moves only to keep her between its y and 3 units
		// above it. For example, with the camera at 3.9 and her at 8, it moves to 5. The y is held
		// at 3.9 or more unless UnlimitedY is set, and x is clamped to 0..MaxCameraX.
		var newCamPos = Camera.main.transform.position;
		var newJuliaPos = transform.position;
		newCamPos.x = newJuliaPos.x;
		if (newJuliaPos.y - 3 > newCamPos.y)
			newCamPos.y = newJuliaPos.y - 3;
		else
			if (newJuliaPos.y < newCamPos.y)
				newCamPos.y = newJuliaPos.y;
		if (!Shared.Level.UnlimitedY) {
			if (newCamPos.y < 3.9f)
				newCamPos.y = 3.9f;
		}
		if (newCamPos.x < 0)
			newCamPos.x = 0;
		if (newCamPos.x > Shared.Level.MaxCameraX)
			newCamPos.x = Shared.Level.MaxCameraX;
		Camera.main.transform.position = newCamPos;
	}

	protected override void OnHitHeadOn(CollidableObject other)
	{
		if (other is Block) {
			var block = (Block)other;
			// A power-up block greys out and spawns one PowerUp on its first hit only; later hits
			// just play the hit sound.
			if (block.PowerUp) {
				if (!block.PowerUpUsed) {
					block.GetComponentInChildren<SpriteRenderer>().color = new Color(0.35f, 0.35f, 0.35f);
					block.PowerUpUsed = true;
					// The copy keeps the template's z but takes the block's x and y, and is
					// activated because the template may be inactive.
					var o = Instantiate(PowerUp);
					var newPos = o.transform.position;
					newPos.x = block.transform.position.x;
					newPos.y = block.transform.position.y;
					o.transform.position = newPos;
					o.gameObject.SetActive(true);
				}
				if (!HitBlockThisUpdate) {
					HitBlockThisUpdate = true;
					Shared.Instance.PlayHitBlockClip();
				}
			} else {
				// Ordinary blocks break when she has the halo and otherwise only bounce.
				if (HaveHalo) {
					block.Break();
					if (!BrokeBlockThisUpdate) {
						BrokeBlockThisUpdate = true;
						Shared.Instance.PlayBreakBlockClip();
					}
				} else {
					block.Bounce();
					if (!HitBlockThisUpdate) {
						HitBlockThisUpdate = true;
						Shared.Instance.PlayHitBlockClip();
					}
				}
			}
		} else if (other is PowerUp)
			HitBy(other);
	}

	protected override void OnLandedOn(CollidableObject other)
	{
		// Landings are ignored while a death is pending or in progress.
		if (TimeOfDeath != 0)
			return;
		if (other is Enemy) {
			other.HitBy(this);
			Shared.Instance.PlaySmashClip();
			Bounce(BounceAmounts.Small);
		}
		else if (other is PowerUp)
			HitBy(other);
	}

	public override void Die(bool fatal)
	{
		// Ignored once the level is complete. Non-fatal hits are also ignored while Hurt plays. A
		// fatal hit strips wings and halo so it falls straight through to death.
		if (Shared.Level.Complete)
			return;
		if (!fatal && GetComponent<Animation>().IsPlaying("Hurt"))
			return;
		if (fatal) {
			HaveWings = false;
			HaveHalo = false;
		}
		if (HaveWings) {
			HaveWings = false;
			GetComponent<Animation>().Play("Hurt");
			return;
		}
		if (HaveHalo) {
			HaveHalo = false;
			GetComponent<Animation>().Play("Hurt");
			return;
		}
		// Repeat calls during a death do nothing, so the die sound plays once.
		if (TimeOfDeath != 0)
			return;
		TimeOfDeath = -1;
		Shared.Instance.PlayDieClip();
	}

	protected override void OnSideCollisionWith(CollidableObject other, Sides side)
	{
		if (other is PowerUp || other.HurtsPlayer)
			HitBy(other);
	}

	public override void HitBy(CollidableObject other)
	{
		if (other.HurtsPlayer)
			Die(false);
		else if (other is PowerUp) {
			// Grants the halo first, then wings, then an extra life, and removes the power-up
			// object in every case.
			if (!HaveHalo)
				HaveHalo = true;
			else if (!HaveWings)
				HaveWings = true;
			else
				Lives++;
			Destroy(other.gameObject);
		}
	}

	protected override void OnGrounded()
	{
		KillsThisJump = 0;
	}

	public void OnKilled(Enemy enemy)
	{
		// The n-th kill in one jump scores 200 × n; three stomps give 200, 400 and 600, 1200 in
		// all. OnGrounded resets the chain, and the popup is destroyed after 1 second.
		++KillsThisJump;
		var score = 0;
		for (var i = 0; i < KillsThisJump; ++i)
			score += 200;
		Score += score;
		var o = Instantiate(PointsEarned);
		o.transform.position = enemy.transform.position;
		o.SetActive(true);
		o.GetComponentInChildren<TextMesh>().text = score.ToString("n0");
		Destroy(o, 1);
	}

	public void MadeContactWith(PlayerHurtsOnContact other)
	{
		if (TimeOfDeath != 0)
			return;
		// Contact hurts the other object only while she is falling onto it, then bounces her up.
		if (JumpState != JumpStates.Falling)
			return;
		other.Owner.Hurt();
		Bounce(BounceAmounts.Large);
	}

	public void ResetForStartLevel()
	{
		// Places her at x -6 facing right, since the scale x becomes -LeftScaleX = 1, then
		// restores full lives and clears power-ups, death state, latched input and animations.
		var pos = transform.position;
		pos.x = -6f;
		pos.y = 1.400813f;
		transform.position = pos;
		var lclscl = transform.localScale;
		lclscl.x = -LeftScaleX;
		transform.localScale = lclscl;

		HaveHalo = false;
		HaveWings = false;
		Lives = StartLives;

		TimeOfDeath = 0;
		JumpState = JumpStates.Grounded;
		InputManager.PressedJump = false;
		InputManager.PressedFire = false;
		GetComponent<Animation>().Stop();
		GetComponent<Animation>().Play("Blink");
		GetComponent<Animation>().Play("ResetDie");
		GetComponent<Animation>().Play("Breathe");
		GetComponent<Animation>().Play("FlapWings");
		GetComponent<Animation>().Play("ResetHurt");
	}
}
