using UnityEngine;

/// <summary>
/// Reaching it completes the level.
/// </summary>
public class WinZone : CollidableObject
{
}
