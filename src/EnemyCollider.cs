using UnityEngine;

public class EnemyCollider : MonoBehaviour
{
	/// <summary>
	/// Public reference to an Enemy.
	/// </summary>
	public Enemy Enemy;
}
