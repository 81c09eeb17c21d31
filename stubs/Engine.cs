// Stand-in for the Unity engine: the host-facing part (scenes, frames, world reset, printing) and the
// player loop that sends the scripts their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Host-facing: the host registers scene builders, sets input and runs frames.</summary>
	public static class Engine
	{
		public static readonly Dictionary<int, Action> SceneBuilders = new Dictionary<int, Action>();
		public static readonly List<string> Output = new List<string>();
		public static bool Printing;
		public static int Frame;
		/// <summary>Unscaled seconds per frame.</summary>
		public static float FrameTime = 0.02f;

		internal static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<Component> Components = new List<Component>();
		internal static readonly List<Tuple<Object, float>> Destroys = new List<Tuple<Object, float>>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static int PendingLoad = -1;
		static bool building;
		static float fixedTime;
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> messages = new Dictionary<Tuple<Type, string>, MethodInfo>();

		internal sealed class Coroutine
		{
			public MonoBehaviour Owner;
			public IEnumerator Routine;
			public float WakeAt;
			public int WakeFrame;
		}

		/// <summary>Every live component of that type, in creation order.</summary>
		public static T[] All<T>()
		{
			return Components.OfType<T>().ToArray();
		}

		public static void Print(string line)
		{
			line = "[" + Frame + "] " + line;
			Output.Add(line);
			if (Printing) {
				Console.WriteLine(line);
			}
		}

		/// <summary>Destroys everything and sets time, input and physics back to their start.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Objects.ToArray()) {
				DestroyNow(go, false);
			}
			Destroys.Clear();
			Coroutines.Clear();
			Output.Clear();
			PendingLoad = -1;
			Frame = 0;
			FrameTime = 0.02f;
			fixedTime = Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			Time.timeScale = 1;
			AudioSettings.dspTime = 0;
			Physics2D.queriesStartInColliders = true;
			Input.Set(new KeyCode[0], false, false, Vector3.zero);
			Input.EndFrame();
		}

		/// <summary>Loads scene n now, as the engine does at start.</summary>
		public static void Load(int n)
		{
			PendingLoad = n;
			ApplyLoad();
		}

		/// <summary>Runs one frame.</summary>
		public static void Step()
		{
			Frame++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;
			AudioSettings.dspTime += FrameTime;
			while (Time.timeScale > 0 && fixedTime + Time.fixedDeltaTime <= Time.time + 0.0001f) {
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Send("FixedUpdate");
			}
			Time.deltaTime = FrameTime * Time.timeScale;
			Send("Update");
			foreach (Coroutine c in Coroutines.ToArray()) {
				// A coroutine of an inactive object only pauses here and resumes once the object
				// is active again, whereas Unity stops coroutines when their object is
				// deactivated.
				if (c.Owner && c.Owner.gameObject.activeInHierarchy && Time.time >= c.WakeAt && Frame >= c.WakeFrame) {
					Advance(c);
				}
			}
			Send("LateUpdate");
			foreach (Animation a in Components.OfType<Animation>().ToArray()) {
				a.Advance(Time.deltaTime);
			}
			foreach (var d in Destroys.ToArray()) {
				if (d.Item2 <= Time.time) {
					Destroys.Remove(d);
					DestroyNow(d.Item1, true);
				}
			}
			Input.EndFrame();
			ApplyLoad();
		}

		internal static void Advance(Coroutine c)
		{
			if (!c.Routine.MoveNext()) {
				Coroutines.Remove(c);
			}
			else {
				var wait = c.Routine.Current as WaitForSeconds;
				c.WakeAt = wait == null ? 0 : Time.time + wait.seconds;
				c.WakeFrame = Frame + 1;
			}
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy;
		}

		static void Send(string message)
		{
			foreach (MonoBehaviour b in Components.OfType<MonoBehaviour>().ToArray()) {
				if (Live(b) && !b.started) {
					b.started = true;
					Send(b, "Start");
				}
			}
			foreach (MonoBehaviour b in Components.OfType<MonoBehaviour>().ToArray()) {
				if (Live(b)) {
					Send(b, message);
				}
			}
		}

		/// <summary>Calls the message by name, private and inherited ones too.</summary>
		static void Send(MonoBehaviour b, string message)
		{
			var key = Tuple.Create(b.GetType(), message);
			MethodInfo m;
			if (!messages.TryGetValue(key, out m)) {
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType) {
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				messages[key] = m;
			}
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		/// <summary>Awake (then OnEnable) for every behaviour under go that is active and not yet awake.</summary>
		internal static void Wake(GameObject go)
		{
			if (building || go.destroyed || !go.activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray()) {
				if (!b.awoken && !b.destroyed && go.activeInHierarchy) {
					b.awoken = true;
					Send(b, "Awake");
					if (b.enabled && !b.destroyed) {
						Send(b, "OnEnable");
					}
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				Wake(child.gameObject);
			}
		}

		static void ApplyLoad()
		{
			while (PendingLoad >= 0) {
				int n = PendingLoad;
				PendingLoad = -1;
				foreach (GameObject go in Objects.ToArray()) {
					if (go.transform.parent == null && !go.dontDestroyOnLoad) {
						DestroyNow(go, false);
					}
				}
				Application.loadedLevel = n;
				Print("load scene " + n);
				var before = new HashSet<GameObject>(Objects);
				building = true;
				SceneBuilders[n]();
				building = false;
				foreach (GameObject go in Objects.Where(o => !before.Contains(o) && o.transform.parent == null).ToArray()) {
					Wake(go);
				}
			}
		}

		internal static void DestroyNow(Object obj, bool print)
		{
			if (!obj) {
				return;
			}
			var go = obj as GameObject;
			if (go == null) {
				var c = (Component)obj;
				Gone(c);
				c.gameObject.components.Remove(c);
				return;
			}
			if (print) {
				Print("destroyed " + go.name);
			}
			go.transform.parent = null;
			Gone(go);
		}

		static void Gone(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) {
				Gone(child.gameObject);
			}
			foreach (Component c in go.components.ToArray()) {
				Gone(c);
			}
			go.destroyed = true;
			Objects.Remove(go);
		}

		static void Gone(Component c)
		{
			var b = c as MonoBehaviour;
			if (b != null && b.awoken) {
				Send(b, "OnDestroy");
			}
			c.destroyed = true;
			Components.Remove(c);
		}

		/// <summary>Copies a tree with its components and their fields; references inside the tree point at the copies.</summary>
		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			bool wasBuilding = building;
			building = true;
			GameObject copy = CloneTree(source, null, map);
			building = wasBuilding;
			foreach (var pair in map) {
				var c = pair.Key as Component;
				if (c == null) {
					continue;
				}
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						// Every instance field not marked NonSerialized or readonly is copied,
						// including private ones and collections, whereas Unity's Instantiate
						// copies only serialized fields.
						if ((f.Attributes & (FieldAttributes.NotSerialized | FieldAttributes.InitOnly)) == 0) {
							f.SetValue(pair.Value, Remap(f.GetValue(c), map));
						}
					}
				}
				((Component)pair.Value).Cloned();
			}
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name);
			map[source] = copy;
			copy.transform.parent = parent;
			copy.SetActive(source.activeSelf);
			foreach (Component c in source.components) {
				if (c is Transform) {
					map[c] = copy.transform;
					continue;
				}
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children) {
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			var o = value as Object;
			Object mapped;
			if (o is not null && map.TryGetValue(o, out mapped)) {
				return mapped;
			}
			var array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType())) {
				var copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			return value;
		}
	}
}
