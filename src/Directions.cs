/// <summary>
/// A direction where None, value 0, is the default.
/// </summary>
public enum Directions
{
	None,
	Left,
	Right
}
