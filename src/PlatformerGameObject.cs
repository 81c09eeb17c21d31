using UnityEngine;

/// <summary>
/// Base class for platformer game objects
/// </summary>
public abstract class PlatformerGameObject : MonoBehaviour
{
	#region (De)Constructor

	/// <summary>
	/// Protected: only subclasses construct this, and Unity creates the components itself.
	/// </summary>
	protected PlatformerGameObject()
	{
	}

	#endregion
}
