// Stand-in for the Unity engine's camera, screen, time, saved preferences, application and log.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public Color backgroundColor;

		/// <summary>
		/// Returns the first camera on an active object, ignoring tag and enabled flag, while
		/// Unity's Camera.main returns the first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.Components.OfType<Camera>().FirstOrDefault(c => c.gameObject.activeInHierarchy); } }

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed size, where Unity reports the real screen.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class AudioSettings
	{
		/// <summary>Seconds of unscaled time since start.</summary>
		public static double dspTime;
	}

	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, string> values = new Dictionary<string, string>();

		/// <summary>Host-facing: reads the preferences from the file (when it exists) that Save writes.</summary>
		public static void Open(string file)
		{
			path = file;
			values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
		}

		public static void Save()
		{
			if (path != null) {
				// Preferences reach the file only through Save, while Unity also writes them on
				// quit.
				File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
			}
		}

		public static void SetString(string key, string value) { values[key] = value; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return int.TryParse(GetString(key, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0)
		{
			float v;
			return float.TryParse(GetString(key, null), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}
	}

	public static class Application
	{
		public static int loadedLevel;

		/// <summary>Takes effect once the current Awake pass or frame is done.</summary>
		public static void LoadLevel(int index) { Engine.PendingLoad = index; }
		public static void OpenURL(string url) { Engine.Print("open " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message.ToString()); }
	}
}
