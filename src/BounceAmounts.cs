/// <summary>
/// Three bounce sizes; None, value 0, is the default.
/// </summary>
public enum BounceAmounts
{
	None,
	Small,
	Large
}
