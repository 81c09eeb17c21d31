// Stand-in for the Unity engine's 2D physics queries over axis-aligned box colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public abstract Bounds bounds { get; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = new Vector2(1, 1);

		public override Bounds bounds {
			get {
				Vector3 p = transform.position, s = transform.lossyScale;
				// Bounds here ignore the transform's rotation and always treat the box as
				// axis-aligned, unlike Unity, where a rotated BoxCollider2D's bounds enclose the
				// turned box.
				return new Bounds(new Vector3(p.x + offset.x * s.x, p.y + offset.y * s.y, p.z), new Vector3(size.x * Math.Abs(s.x), size.y * Math.Abs(s.y), 0));
			}
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 normal;
		public float distance;

		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics2D
	{
		/// <summary>When false, casts leave out colliders that overlap or touch the shape where it starts.</summary>
		public static bool queriesStartInColliders = true;

		static IEnumerable<BoxCollider2D> Colliders()
		{
			return Engine.Components.OfType<BoxCollider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
		}

		/// <summary>
		/// The angle argument is ignored, so the cast box is never rotated, unlike Unity's BoxCast,
		/// which turns the box by angle degrees.
		/// </summary>
		public static int BoxCastNonAlloc(Vector2 origin, Vector2 size, float angle, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity)
		{
			var hits = new List<RaycastHit2D>();
			foreach (BoxCollider2D c in Colliders()) {
				Bounds b = c.bounds;
				// The target grown by half the cast box, against the path of the cast's centre.
				float[] half = { b.extents.x + size.x / 2, b.extents.y + size.y / 2 };
				float[] from = { origin.x - b.center.x, origin.y - b.center.y };
				float[] dir = { direction.x, direction.y };
				if (Math.Abs(from[0]) <= half[0] && Math.Abs(from[1]) <= half[1]) {
					if (queriesStartInColliders) {
						hits.Add(new RaycastHit2D { collider = c, normal = -direction });
					}
					continue;
				}
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				var normal = Vector2.zero;
				bool miss = false;
				for (int axis = 0; axis < 2; axis++) {
					if (dir[axis] == 0) {
						miss |= Math.Abs(from[axis]) >= half[axis];
						continue;
					}
					float t1 = (-half[axis] - from[axis]) / dir[axis], t2 = (half[axis] - from[axis]) / dir[axis];
					if (Math.Min(t1, t2) > enter) {
						enter = Math.Min(t1, t2);
						normal = axis == 0 ? new Vector2(-Math.Sign(dir[0]), 0) : new Vector2(0, -Math.Sign(dir[1]));
					}
					exit = Math.Min(exit, Math.Max(t1, t2));
				}
				if (!miss && enter < exit && enter >= 0 && enter <= distance) {
					hits.Add(new RaycastHit2D { collider = c, normal = normal, distance = enter });
				}
			}
			return Fill(hits.OrderBy(h => h.distance).ToList(), results);
		}

		public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance = float.PositiveInfinity)
		{
			return BoxCastNonAlloc(origin, Vector2.zero, 0, direction.normalized, results, distance);
		}

		public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results)
		{
			return OverlapAreaNonAlloc(point, point, results);
		}

		public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results)
		{
			return Overlap(b => Math.Max(pointA.x, pointB.x) >= b.min.x && Math.Min(pointA.x, pointB.x) <= b.max.x && Math.Max(pointA.y, pointB.y) >= b.min.y && Math.Min(pointA.y, pointB.y) <= b.max.y, results);
		}

		public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results)
		{
			return Overlap(b => new Vector2(point.x - Math.Clamp(point.x, b.min.x, b.max.x), point.y - Math.Clamp(point.y, b.min.y, b.max.y)).magnitude <= radius, results);
		}

		static int Overlap(Func<Bounds, bool> test, Collider2D[] results)
		{
			return Fill(Colliders().Where(c => test(c.bounds)).Cast<Collider2D>().ToList(), results);
		}

		static int Fill<T>(List<T> found, T[] results)
		{
			int n = Math.Min(found.Count, results.Length);
			found.CopyTo(0, results, 0, n);
			return n;
		}
	}
}
