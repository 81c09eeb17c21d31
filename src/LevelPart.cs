/*
 * Horizontal world span that Level uses to toggle this part's activity.
 */
using UnityEngine;

public class LevelPart : MonoBehaviour
{
	public float StartX;
	public float EndX;
}
