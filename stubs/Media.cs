// Stand-in for the Unity engine's animation, audio, renderers and text: plain data, with clip timing,
// and sounds printed as they play.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationState
	{
		public int layer;
		public float speed = 1;
		internal float length, time;
		internal bool loop, playing;

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { AnimationState s; return clips.TryGetValue(name, out s) ? s : null; } }

		/// <summary>Host-facing: adds a clip of that length in seconds.</summary>
		public void AddClip(string name, float length, bool loop)
		{
			clips[name] = new AnimationState { length = length, loop = loop };
		}

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) {
				return false;
			}
			foreach (AnimationState other in clips.Values) {
				if (other != s && other.layer == s.layer) {
					other.playing = false;
				}
			}
			if (!s.playing) {
				s.playing = true;
				s.time = 0;
			}
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in clips.Values) {
				s.playing = false;
			}
		}

		public bool IsPlaying(string name) { return this[name] != null && this[name].playing; }

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState s in clips.Values) {
				if (s.playing && !s.loop && (s.time += deltaTime * s.speed) >= s.length) {
					s.playing = false;
				}
			}
		}

		internal override void Cloned()
		{
			clips = clips.ToDictionary(c => c.Key, c => c.Value.Copy());
		}
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;

		public void Play()
		{
			// Prints a line instead of playing audio.
			Engine.Print(string.Format("play {0} at {1:F2} volume {2:F2}", name, AudioSettings.dspTime, volume));
		}

		public void PlayScheduled(double time)
		{
			Engine.Print(string.Format("schedule {0} at {1:F2} volume {2:F2}", name, time, volume));
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material();
	}
}
