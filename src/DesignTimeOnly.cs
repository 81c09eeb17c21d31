using UnityEngine;

public class DesignTimeOnly : MonoBehaviour
{
	/// <summary>
	/// Removes its object at wake-up whenever a Shared instance already exists.
	/// </summary>
	void Awake()
	{
		if (Shared.Instance != null)
		{
			DestroyImmediate(gameObject);
		}
	}
}
