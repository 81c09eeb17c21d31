using UnityEngine;

public static class Utils
{
	/// <summary>
	/// Shared result buffers for the sweeps and overlap tests.
	/// </summary>
	public static readonly RaycastHit2D[] Hits = new RaycastHit2D[16];
	public static readonly Collider2D[] Hits3 = new Collider2D[16];

	/// <summary>
	/// Sweeps a box of the given size from start to end; returns the number of hits, nearest first.
	/// </summary>
	public static int HitTestPath2D(Vector2 start, Vector2 end, Vector2 size, RaycastHit2D[] results)
	{
		Vector2 path = end - start;
		return Physics2D.BoxCastNonAlloc(start, size, 0f, path.normalized, results, path.magnitude);
	}

	/// <summary>
	/// The object's CollidableObject, else the Enemy of its EnemyCollider, else null.
	/// </summary>
	public static CollidableObject GetCollidableObject(GameObject gameObject)
	{
		CollidableObject collidable = gameObject.GetComponent<CollidableObject>();
		if (collidable != null) {
			return collidable;
		}
		EnemyCollider enemyCollider = gameObject.GetComponent<EnemyCollider>();
		return enemyCollider != null ? enemyCollider.Enemy : null;
	}

	/// <summary>
	/// The side of ours that a hit with this normal touched.
	/// </summary>
	public static Sides NormalToSide(Vector2 normal)
	{
		if (normal.y > 0) {
			return Sides.Bottom;
		}
		if (normal.y < 0) {
			return Sides.Top;
		}
		return normal.x < 0 ? Sides.Right : Sides.Left;
	}
}
