using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: does the engine's part of loading scenes and feeding input, then plays an input script.
/// Usage: [--scene N] SCRIPT [LEVEL_FILE...]
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		int scene = 0;
		var files = new List<string>();
		for (int i = 0; i < args.Length; i++) {
			if (args[i] == "--scene") {
				scene = int.Parse(args[++i]);
			}
			else {
				files.Add(args[i]);
			}
		}
		if (files.Count == 0) {
			Console.Error.WriteLine("usage: [--scene N] SCRIPT [LEVEL_FILE...]");
			Environment.Exit(2);
		}
		string script = files[0];
		files.RemoveAt(0);
		if (files.Count == 0) {
			files = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "levels"), "*.txt").OrderBy(f => f, StringComparer.Ordinal).ToList();
		}
		PlayerPrefs.Open("playerprefs.txt");
		Engine.Printing = true;
		Scenes.Register(files.Select(File.ReadAllText).ToList());
		Engine.Load(scene);
		Player.Run(File.ReadAllLines(script));
		// The engine writes the preferences on quitting.
		PlayerPrefs.Save();
	}
}

/// <summary>
/// Plays an input script, one step a line: FRAMES [KEY...], or FRAMES click|touch NAME, or FRAMES drag NAME DX.
/// </summary>
public static class Player
{
	static Vector3 pointer;

	public static void Run(IEnumerable<string> script)
	{
		foreach (string text in script) {
			string[] word = text.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0) {
				continue;
			}
			int frames = int.Parse(word[0]);
			string verb = word.Length > 1 ? word[1] : "";
			bool pointing = verb == "click" || verb == "touch" || verb == "drag";
			var keys = pointing ? new KeyCode[0] : word.Skip(1).Select(Enum.Parse<KeyCode>).ToArray();
			// The pointer stays where it was put on the screen; a drag's DX is turned into screen units at the start.
			Vector3 centre = pointing ? Centre(word[2]) : Vector3.zero;
			Vector3 start = pointing ? Camera.main.WorldToScreenPoint(centre) : Vector3.zero;
			float width = verb == "drag" ? Camera.main.WorldToScreenPoint(centre + new Vector3(float.Parse(word[3], System.Globalization.CultureInfo.InvariantCulture), 0, 0)).x - start.x : 0;
			for (int f = 0; f < frames; f++) {
				if (pointing) {
					pointer = start + new Vector3(frames > 1 ? width * f / (frames - 1) : 0, 0, 0);
				}
				Input.Set(keys, pointing && verb != "touch", verb == "touch", pointer);
				Engine.Step();
			}
			Input.Set(new KeyCode[0], false, false, pointer);
			if (pointing) {
				// The release takes a frame of its own.
				Engine.Step();
			}
			Engine.Print(Status());
		}
	}

	/// <summary>
	/// The centre of the active collider of that name.
	/// </summary>
	static Vector3 Centre(string name)
	{
		var collider = Engine.All<Collider2D>().FirstOrDefault(c => c.name == name && c.enabled && c.gameObject.activeInHierarchy);
		if (collider == null) {
			throw new ArgumentException("no active collider named " + name);
		}
		return collider.bounds.center;
	}

	public static string Status()
	{
		Julia julia = Shared.Instance.Julia;
		string line = string.Format("status scene {0} timeScale {1} julia {2} lives {3} score {4} halo {5} wings {6} texts {7}/{8} options {9}",
			Application.loadedLevel, Time.timeScale, julia.transform.position, julia.Lives, julia.Score, julia.HaveHalo, julia.HaveWings,
			julia.LivesText.text, julia.ScoreText.text, Shared.Instance.Options.activeSelf);
		if (Shared.Instance.GameUI.activeSelf) {
			TextMesh fps = Engine.All<HUDFPS>()[0].GetComponent<TextMesh>();
			line += string.Format(" fps \"{0}\" rgb {1:F2} {2:F2} {3:F2} shown {4}", fps.text, fps.color.r, fps.color.g, fps.color.b, fps.GetComponent<MeshRenderer>().enabled);
		}
		MainMenu menu = MainMenu.Instance;
		if (menu != null) {
			var scores = menu.LevelSelect.Items.Select(t => t.GetComponent<LevelSelectItem>()).Where(i => i != null).Select(i => i.HighScoresText.text);
			line += string.Format(" menu selected {0} play {1} cards {2}", menu.LevelSelect.SelectedIndex, menu.PlayBtn.activeSelf, string.Join(" | ", scores));
		}
		return line;
	}
}
