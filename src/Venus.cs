/*
 * An Enemy kind adding nothing of its own; Scenes places it for 'V'.
 */
using UnityEngine;

public class Venus : Enemy
{
}
