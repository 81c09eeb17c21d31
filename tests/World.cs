using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example's scene builders on a fresh world.
/// </summary>
public static class World
{
	public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");

	/// <summary>
	/// Fresh preferences, opened so a test can store some before it starts.
	/// </summary>
	public static void ClearPrefs()
	{
		File.Delete(Prefs);
		PlayerPrefs.Open(Prefs);
	}

	/// <summary>
	/// Loads the scene with the saved preferences, as the engine does at start.
	/// </summary>
	public static void Start(int scene, params string[] maps)
	{
		PlayerPrefs.Save();
		Engine.Reset();
		Shared.CurrentLevel = 0;
		Shared.InputEnabled = true;
		PlayerPrefs.Open(Prefs);
		Scenes.Register(maps);
		Engine.Load(scene);
	}

	/// <summary>
	/// Boots on fresh preferences and starts level 1 from the menu with the Fire key.
	/// </summary>
	public static void Level(params string[] maps)
	{
		ClearPrefs();
		Start(0, maps);
		Play("2", "1 LeftControl", "1");
	}

	public static void Play(params string[] script)
	{
		Player.Run(script);
	}

	public static Julia Julia { get { return Shared.Instance.Julia; } }

	public static T One<T>() where T : Component
	{
		return Engine.All<T>().Single();
	}

	public static bool Printed(string text)
	{
		return Engine.Output.Any(l => l.Contains(text));
	}

	/// <summary>
	/// A map: the header, then the rows from the top, over a floor 60 cells wide.
	/// </summary>
	public static string Map(string header, params string[] rows)
	{
		return header + "\n" + string.Join("\n", rows) + "\n" + new string('#', 60);
	}
}
