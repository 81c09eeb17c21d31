// Stand-in for the Unity engine's object model: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;

		public virtual string name { get; set; }

		static bool IsNull(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || IsNull(a) && IsNull(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var clone = Engine.Clone(source, map);
			clone.transform.localPosition = source.transform.position;
			Engine.Wake(clone);
			return (T)map[original];
		}

		public static void Destroy(Object obj, float t = 0)
		{
			Engine.Destroys.Add(Tuple.Create(obj, Time.time + t));
		}

		public static void DestroyImmediate(Object obj)
		{
			Engine.DestroyNow(obj, true);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? ((Component)obj).gameObject;
			// Marks the root of the hierarchy instead, while Unity's DontDestroyOnLoad works only
			// on root objects and warns for others.
			go.transform.root.gameObject.dontDestroyOnLoad = true;
		}
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool dontDestroyOnLoad;
		[NonSerialized] readonly Transform ownTransform;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			ownTransform = (Transform)AddComponent(typeof(Transform));
			Engine.Objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }

		public void SetActive(bool value)
		{
			if (activeSelf == value) {
				return;
			}
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) {
				// Only behaviours never woken get Awake and OnEnable here, and deactivating sends
				// nothing; Unity sends OnEnable on every activation and OnDisable on deactivation.
				Engine.Wake(this);
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.type) == null) {
					AddComponent(r.type);
				}
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Wake(this);
			return c;
		}

		internal void Attach(Component c)
		{
			c.owner = this;
			components.Add(c);
			Engine.Components.Add(c);
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) {
				return;
			}
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) {
				child.gameObject.Collect(found, includeInactive);
			}
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }

		/// <summary>Called on a clone after its fields were copied, for state that must not be shared.</summary>
		internal virtual void Cloned() { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field, so changing it sends neither OnEnable nor OnDisable as Unity's enabled
		/// property does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		/// <summary>
		/// Returns void where Unity returns a Coroutine handle, though the routine still runs to
		/// its first yield at once, as in Unity.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			var c = new Engine.Coroutine { Owner = this, Routine = routine };
			Engine.Coroutines.Add(c);
			Engine.Advance(c);
		}
	}

	public sealed class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, d = p - position;
			return new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
		}

		public Transform FindChild(string childName)
		{
			return children.FirstOrDefault(t => t.name == childName);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type type;

		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
