/*
 * An Enemy kind adding nothing of its own; Scenes places it for 'S'.
 */
using UnityEngine;

public class Spider : Enemy
{
}
