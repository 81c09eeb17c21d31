using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game through the example's scene builders on a fresh world and fresh preferences.
/// </summary>
public static class World
{
	public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");

	public static void Start(int scene, params string[] maps)
	{
		Engine.Reset();
		Shared.CurrentLevel = 0;
		Shared.InputEnabled = true;
		if (scene == 0) {
			File.Delete(Prefs);
		}
		PlayerPrefs.Open(Prefs);
		Scenes.Register(maps);
		Engine.Load(scene);
	}

	/// <summary>
	/// Boots, then starts level 1 from the menu with the Fire key.
	/// </summary>
	public static void Level(params string[] maps)
	{
		Start(0, maps);
		Play("2", "1 LeftControl", "1");
	}

	public static void Play(params string[] script)
	{
		Player.Run(script);
	}

	public static Julia Julia { get { return Shared.Instance.Julia; } }

	public static bool Printed(string text)
	{
		return Engine.Output.Any(l => l.Contains(text));
	}
}
