/*
 * An Enemy kind adding nothing of its own; Scenes places it for 'M'.
 */
using UnityEngine;

public class Mantis : Enemy
{
}
