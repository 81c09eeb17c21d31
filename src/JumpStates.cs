/// <summary>
/// Vertical movement phases; Grounded, value 0, is the default.
/// </summary>
public enum JumpStates
{
	Grounded,
	Jumping,
	Gliding,
	Bouncing,
	Falling
}
