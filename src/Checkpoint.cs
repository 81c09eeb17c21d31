/*
 * Component with empty Start and Update methods, so it has no behavior.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}
}
