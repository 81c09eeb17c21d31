/// <summary>
/// Spawn lifecycle states; Asleep, value 0, is the default.
/// </summary>
public enum SpawnStates
{
	Asleep,
	Awake,
	Dying
}
