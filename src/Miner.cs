/*
 * An Enemy kind adding nothing of its own; Scenes places it for 'N'.
 */
using UnityEngine;

public class Miner : Enemy
{
}
