using UnityEngine;

/// <summary>
/// Each fixed step, tells about every CollidableObject overlapping this object's collider.
/// </summary>
public abstract class OverlapCollider : MonoBehaviour
{
	protected virtual void FixedUpdate()
	{
		Bounds bounds = GetComponent<Collider2D>().bounds;
		int count = Physics2D.OverlapAreaNonAlloc(bounds.min, bounds.max, Utils.Hits3);
		for (int i = 0; i < count; i++) {
			CollidableObject other = Utils.GetCollidableObject(Utils.Hits3[i].gameObject);
			if (other != null) {
				OnContact(other);
			}
		}
	}

	protected abstract void OnContact(CollidableObject other);
}
