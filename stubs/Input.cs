// Stand-in for the Unity engine's input: keys, mouse and touches as the host sets them each frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Space, LeftControl, Escape, P, A, D, W, S, LeftArrow, RightArrow, UpArrow, DownArrow }

	public enum TouchPhase { Began, Stationary }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), wasHeld = new HashSet<KeyCode>();
		static bool mouse, wasMouse, finger, wasFinger;

		public static Vector3 mousePosition;

		/// <summary>Host-facing: what is held this frame; a finger also works the mouse, as on a phone.</summary>
		public static void Set(IEnumerable<KeyCode> keys, bool mouseHeld, bool fingerHeld, Vector3 pointer)
		{
			held = new HashSet<KeyCode>(keys);
			mouse = mouseHeld || fingerHeld;
			finger = fingerHeld;
			mousePosition = pointer;
		}

		internal static void EndFrame()
		{
			wasHeld = new HashSet<KeyCode>(held);
			wasMouse = mouse;
			wasFinger = finger;
		}

		static KeyCode Key(string name)
		{
			switch (name) {
			case "left": return KeyCode.LeftArrow;
			case "right": return KeyCode.RightArrow;
			case "up": return KeyCode.UpArrow;
			case "down": return KeyCode.DownArrow;
			case "Jump": return KeyCode.Space;
			case "Fire1": return KeyCode.LeftControl;
			// Unity's GetKey throws for a name like "Jump" that is not a key name, but here "Jump"
			// and "Fire1" map to keys for GetKey as well as GetButton.
			default: return System.Enum.Parse<KeyCode>(name, true);
			}
		}

		public static bool GetKey(string name) { return held.Contains(Key(name)); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !wasHeld.Contains(key); }
		public static bool GetButton(string name) { return GetKey(name); }
		public static bool GetButtonDown(string name) { return GetKeyDown(Key(name)); }
		/// <summary>
		/// The button index is ignored, so any held mouse or finger counts as every button; Unity
		/// tells buttons 0, 1 and 2 apart.
		/// </summary>
		public static bool GetMouseButton(int button) { return mouse; }
		public static bool GetMouseButtonDown(int button) { return mouse && !wasMouse; }
		public static bool GetMouseButtonUp(int button) { return !mouse && wasMouse; }

		public static float GetAxisRaw(string axis)
		{
			bool plus = axis == "Horizontal" ? GetKey("right") || GetKey("d") : GetKey("up") || GetKey("w");
			bool minus = axis == "Horizontal" ? GetKey("left") || GetKey("a") : GetKey("down") || GetKey("s");
			return (plus ? 1 : 0) - (minus ? 1 : 0);
		}

		public static Touch[] touches {
			// Only Began and Stationary phases occur, while Unity also reports Moved, Ended and
			// Canceled.
			get { return finger ? new[] { new Touch { position = mousePosition, phase = wasFinger ? TouchPhase.Stationary : TouchPhase.Began } } : new Touch[0]; }
		}

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}
}
