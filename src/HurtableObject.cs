/*
 * Base type for objects that react when something calls Hurt.
 */
using UnityEngine;

public abstract class HurtableObject : MonoBehaviour
{
	public abstract void Hurt();
}
