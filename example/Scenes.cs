/*
 * Builds every scene in code and registers one builder per scene index with Engine, so loading an
 * index runs the builder that creates that scene's objects. Boot makes the shared camera, HUD,
 * options panel, audio sources and inactive templates under one Shared root, and wires their
 * references into Shared, Julia and PowerUp. Menu lays out a strip of level cards, one per map.
 * Level reads a text map: its first line assigns Level fields by name, and each later line is a
 * row of one-character cells that Cell turns into objects inside 20-column LevelParts. Register
 * must run before any scene is loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The scenes that the engine would load from files: 0 boots, 1 is the menu, n + 1 is level n,
/// built from a text map.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Scenes 0 and 1 are fixed and map i goes to index i + 2, so three maps fill indexes 0 to 4.
	/// Clearing first drops builders left by an earlier call.
	/// </summary>
	public static void Register(IList<string> maps)
	{
		Engine.SceneBuilders.Clear();
		Engine.SceneBuilders[0] = Boot;
		Engine.SceneBuilders[1] = () => Menu(maps.Count);
		for (int i = 0; i < maps.Count; i++) {
			// Copied to a local so each closure keeps its own map; capturing i would leave every
			// closure with the final value maps.Count.
			string map = maps[i];
			Engine.SceneBuilders[i + 2] = () => Level(map);
		}
	}

	/// <summary>
	/// x and y are local to parent, because localPosition is assigned after the parent. z is always
	/// 0, and when active is false the object is deactivated last.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		var o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, 0);
		o.SetActive(active);
		return o;
	}

	static BoxCollider2D Box(GameObject o, float width, float height, float x = 0, float y = 0)
	{
		var box = o.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.offset = new Vector2(x, y);
		return box;
	}

	/// <summary>
	/// Clips given as "Name" loop; "Name/seconds" play once.
	/// </summary>
	static Animation Clips(GameObject o, params string[] clips)
	{
		var animation = o.AddComponent<Animation>();
		foreach (string clip in clips) {
			string[] part = clip.Split('/');
			// A plain name loops with length 1, while "Name/seconds" plays once, so "Hurt/1.5" is
			// a 1.5-second one-shot. Seconds parse with the invariant culture, and a malformed
			// number throws.
			animation.AddClip(part[0], part.Length > 1 ? float.Parse(part[1], CultureInfo.InvariantCulture) : 1, part.Length == 1);
		}
		return animation;
	}

	static GameObject Sprite(string name, Transform parent, float x = 0, float y = 0, bool active = true)
	{
		var o = Obj(name, parent, x, y, active);
		o.AddComponent<SpriteRenderer>();
		return o;
	}

	static GameObject Docked(string name, Transform parent, DockToScreen.Corners corner, float x, float y)
	{
		var o = Obj(name, parent);
		o.AddComponent<DockToScreen>().Corner = corner;
		Box(o, 1.4f, 1.4f, x, y);
		return o;
	}

	static AudioSource Sound(string name, Transform parent)
	{
		return Obj(name, parent).AddComponent<AudioSource>();
	}

	static void Boot()
	{
		var shared = Obj("Shared").AddComponent<Shared>();
		Transform root = shared.transform;
		var camera = Obj("Main Camera", root, 0, 3.9f);
		// Obj always sets z to 0, so the position is set again to put the camera at z -10.
		camera.transform.localPosition = new Vector3(0, 3.9f, -10);
		camera.AddComponent<Camera>().orthographicSize = 5;

		var ui = Obj("GameUI", root, active: false);
		shared.GameUI = ui;
		var lives = Obj("LivesText", ui.transform).AddComponent<TextMesh>();
		lives.gameObject.AddComponent<DockToScreen>().Corner = DockToScreen.Corners.TopLeft;
		var score = Obj("ScoreText", ui.transform).AddComponent<TextMesh>();
		score.gameObject.AddComponent<DockToScreen>().Corner = DockToScreen.Corners.TopRight;
		Docked("Left", ui.transform, DockToScreen.Corners.BottomLeft, 1, 1);
		Docked("Right", ui.transform, DockToScreen.Corners.BottomLeft, 2.6f, 1);
		Docked("Jump", ui.transform, DockToScreen.Corners.BottomRight, -1, 1);
		Docked("Fire", ui.transform, DockToScreen.Corners.BottomRight, -2.6f, 1);
		var fps = Docked("FPS", ui.transform, DockToScreen.Corners.TopCenter, 0, -0.5f);
		fps.AddComponent<TextMesh>();
		fps.AddComponent<MeshRenderer>();
		fps.AddComponent<HUDFPS>();
		shared.OptionsBtn = Docked("Options", root, DockToScreen.Corners.TopRight, -1, -1.6f);
		Docked("Facebook", root, DockToScreen.Corners.TopLeft, 1, -1.6f);

		// The options panel is 8 units wide around the camera.
		var options = Obj("OptionsPanel", camera.transform, active: false);
		// The panel's z of 10 cancels the camera's -10, leaving it at world z 0 in front of the
		// camera at (0, 3.9).
		options.transform.localPosition = new Vector3(0, 0, 10);
		shared.Options = options;
		Box(Obj("Music", options.transform, 0, 2.5f), 8, 0.8f);
		Box(Obj("Sound", options.transform, 0, 1.5f), 8, 0.8f);
		Box(Obj("OK", options.transform, -3, -1), 2, 0.8f);
		Box(Obj("Restart", options.transform, 0, -1), 2, 0.8f);
		Box(Obj("Quit", options.transform, 3, -1), 2, 0.8f);

		Obj("InputManager", root).AddComponent<InputManager>();
		var music = Obj("AudioManager", root).AddComponent<AudioManager>();
		music.Intro = Sound("Intro", music.transform);
		music.Idle1A = Sound("Idle1A", music.transform);
		music.Idle1B = Sound("Idle1B", music.transform);
		shared.AudioManager = music;
		shared.SmashClip = Sound("Smash", root);
		shared.HitBlockClip = Sound("HitBlock", root);
		shared.BreakBlockClip = Sound("BreakBlock", root);
		shared.DieClip = Sound("Die", root);
		shared.ThunderClip = Sound("Thunder", root);
		shared.HauntedHouse = Obj("HauntedHouse", root, active: false).AddComponent<HauntedHouse>();

		// Templates that the game instantiates.
		var parts = Obj("BlockParts", root, active: false);
		for (int i = 0; i < 4; i++) {
			// i % 2 picks the column and i / 2 the row, giving centres (-0.25, -0.25), (0.25,
			// -0.25), (-0.25, 0.25) and (0.25, 0.25): the four quarters of a unit block.
			Sprite("Part", parts.transform, i % 2 * 0.5f - 0.25f, i / 2 * 0.5f - 0.25f);
		}
		shared.BlockParts = parts;
		var powerUp = Obj("PowerUp", root, active: false).AddComponent<PowerUp>();
		Clips(powerUp.gameObject);
		powerUp.Colliders = new[] { Box(powerUp.gameObject, 0.8f, 0.8f) };
		powerUp.Halo = Sprite("Halo", powerUp.transform);
		powerUp.Wings = Sprite("Wings", powerUp.transform);
		powerUp.Life = Sprite("Life", powerUp.transform);
		var points = Obj("PointsEarned", root, active: false);
		Obj("Text", points.transform).AddComponent<TextMesh>();

		var julia = Obj("Julia", root, active: false).AddComponent<Julia>();
		shared.Julia = julia;
		Clips(julia.gameObject, "Blink", "Breathe", "FlapWings", "Walk", "Jump", "Fall", "Idle", "ResetDie/0.1", "Hurt/1.5", "ResetHurt/0.1", "Die/1");
		// The upper box spans y 0 to 0.8 and the lower box spans y -0.39 to 0.01, so they overlap
		// by 0.01.
		julia.Colliders = new[] { Box(julia.gameObject, 0.6f, 0.8f, 0, 0.4f), Box(julia.gameObject, 0.6f, 0.4f, 0, -0.19f) };
		julia.LeftSprite = Sprite("LeftSprite", julia.transform);
		julia.RightSprite = Sprite("RightSprite", julia.transform);
		julia.JumpSprite = Sprite("JumpSprite", julia.transform);
		julia.HaloSprite = Sprite("HaloSprite", julia.transform, 0, 1, false);
		julia.WingLeft = Sprite("WingLeft", julia.transform, -0.4f, 0.5f, false);
		julia.WingRight = Sprite("WingRight", julia.transform, 0.4f, 0.5f, false);
		julia.PowerUp = powerUp.gameObject;
		julia.PointsEarned = points;
		julia.LivesText = lives;
		julia.ScoreText = score;
	}

	static void Menu(int levels)
	{
		var menu = Obj("MainMenu").AddComponent<MainMenu>();
		menu.Julia = Sprite("Julia", menu.transform, -6, 2.5f);
		Clips(menu.Julia, "Blink", "Breathe", "FlapWings");
		menu.Spider = Sprite("Spider", menu.transform, 6, 2.5f);
		Clips(menu.Spider, "Spider");
		menu.Mantis = Sprite("Mantis", menu.transform, 6, -2.5f);
		Clips(menu.Mantis, "Fly");

		// One card a level and a last one that is not a level, 4 units apart.
		var strip = Obj("LevelSelect", menu.transform).AddComponent<Scroller>();
		strip.Direction = Scroller.Directions.Horizontal;
		// Cards sit at x = 4i, so with 3 levels the last card is at 12 and MinScroll -12 can bring
		// it to the origin.
		strip.MinScroll = -4 * levels;
		strip.MaxScroll = 0;
		strip.Items = new Transform[levels + 1];
		for (int i = 0; i <= levels; i++) {
			var card = Sprite("Card" + (i + 1), strip.transform, 4 * i);
			Box(card, 3, 3);
			if (i < levels) {
				var item = card.AddComponent<LevelSelectItem>();
				item.LevelNumber = i + 1;
				item.HighScoresText = Obj("HighScoresText", card.transform, 0, -1).AddComponent<TextMesh>();
			}
			strip.Items[i] = card.transform;
		}
		strip.Target = Box(Obj("Target", menu.transform), 18, 4);
		menu.LevelSelect = strip;
		menu.PlayBtn = Obj("PlayBtn", menu.transform, 0, -3.5f);
		Box(menu.PlayBtn, 3, 1);
	}

	static void Level(string map)
	{
		string[] lines = map.Replace("\r", "").TrimEnd('\n').Split('\n');
		var level = Obj("Level").AddComponent<Level>();
		// Each space-separated name=value pair sets the public Level field of that name, converted
		// with the invariant culture. An unknown name or a pair without '=' throws, and a repeated
		// name keeps its last value.
		foreach (string pair in lines[0].Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
			string[] field = pair.Split('=');
			var info = typeof(Level).GetField(field[0]);
			info.SetValue(level, Convert.ChangeType(field[1], info.FieldType, CultureInfo.InvariantCulture));
		}
		level.BackgroundColor = new Color(0.4f, 0.7f, 1f);

		var background = Obj("Background");
		Sprite("Far", background.transform).AddComponent<BackgroundLayer>().Speed = new Vector2(0.1f, 0.05f);
		Sprite("Near", background.transform).AddComponent<BackgroundLayer>().Speed = new Vector2(0.3f, 0.1f);
		level.Background = background.transform;

		// Bottom row spans y 0 to 1; column c is centred on x = c - 8; parts are 20 columns wide.
		int height = lines.Length - 1;
		// Max throws on a map with no rows after the header; shorter rows simply produce fewer
		// cells.
		int width = lines.Skip(1).Max(l => l.Length);
		// Ceiling division into 20-column parts: a width of 45 gives (45 + 19) / 20 = 3 parts.
		level.Parts = new LevelPart[(width + 19) / 20];
		for (int p = 0; p < level.Parts.Length; p++) {
			level.Parts[p] = Obj("Part" + (p + 1), level.transform).AddComponent<LevelPart>();
			// Part p holds columns 20p to 20p + 19, centred at x 20p - 8 to 20p + 11, plus half a
			// cell on each side.
			level.Parts[p].StartX = p * 20 - 8.5f;
			level.Parts[p].EndX = p * 20 + 11.5f;
		}
		for (int row = 0; row < height; row++) {
			// Rows are read bottom up, so the last text line is row 0 and the map looks as it does
			// on screen.
			string line = lines[height - row];
			for (int c = 0; c < line.Length; c++) {
				Cell(line[c], level.Parts[c / 20].transform, c - 8, row + 0.5f, height);
			}
		}
	}

	/// <summary>
	/// Characters not listed, such as spaces, create nothing; height lets zones span the whole
	/// level whatever row they sit in.
	/// </summary>
	static void Cell(char ch, Transform part, float x, float y, int height)
	{
		switch (ch) {
		case '#':
			Box(Sprite("Ground", part, x, y), 1, 1).gameObject.AddComponent<SolidFixedObject>();
			break;
		case 'B':
		case '?':
			var block = Sprite("Block", part, x, y).AddComponent<Block>();
			Box(block.gameObject, 1, 1);
			block.PowerUp = ch == '?';
			break;
		case 'S':
			Enemy<Spider>(part, x, y);
			break;
		case 'M':
			Enemy<Mantis>(part, x, y);
			break;
		case 'V':
			Enemy<Venus>(part, x, y);
			break;
		case 'v':
			Enemy<VenusPlanted>(part, x, y);
			break;
		case 'N':
			Enemy<Miner>(part, x, y);
			break;
		case '<':
		case '>':
		case 'G':
			var fireball = Sprite("Fireball", part, x, y).AddComponent<Fireball>();
			fireball.Colliders = new[] { Box(fireball.gameObject, 0.5f, 0.5f) };
			fireball.Guided = ch == 'G';
			if (ch == '>') {
				// '>' is mirrored by a negative x scale, while '<' and 'G' keep the default
				// facing.
				fireball.transform.localScale = new Vector3(-1, 1, 1);
			}
			break;
		case 'C':
			// The zone reaches below the floor, where a fall ends.
			Box(Obj("Checkpoint", part, x, y), 10, height + 5, 4.5f, (height - 5) / 2f - y).gameObject.AddComponent<Checkpoint>();
			break;
		case 'W':
			// The offset cancels the row, so the zone always spans y 0 to height; with height 10
			// its centre is at y 5.
			Box(Obj("WinZone", part, x, y), 1, height, 0, height / 2f - y).gameObject.AddComponent<WinZone>();
			break;
		case 'D':
			Box(Obj("DeadZone", part, x, y), 1, 1).gameObject.AddComponent<DeadZone>();
			break;
		case 'H':
			Box(Sprite("Spikes", part, x, y), 1, 1).gameObject.AddComponent<HurtsPlayerOnContact>();
			break;
		case 'X':
			var boss = Sprite("Boss", part, x, y).AddComponent<Boss>();
			var top = Obj("Top", boss.transform).AddComponent<PlayerHurtsOnContact>();
			// The top box spans y 0.2 to 0.5 and the body box spans y -0.5 to 0.2, so together
			// they fill the cell with the top strip above the body.
			Box(top.gameObject, 1, 0.3f, 0, 0.35f);
			top.Owner = boss;
			Box(Obj("Body", boss.transform), 1, 0.7f, 0, -0.15f).gameObject.AddComponent<HurtsPlayerOnContact>();
			break;
		case 'P':
			Clips(Sprite("Puppy", part, x, y), "Run").gameObject.AddComponent<Puppy>();
			break;
		case 'c':
			Sprite("Cloud", part, x, y).AddComponent<Cloud>();
			break;
		case 'x':
			Obj("DesignNote", part, x, y).AddComponent<DesignTimeOnly>();
			break;
		}
	}

	static void Enemy<T>(Transform part, float x, float y) where T : Enemy
	{
		var enemy = Obj(typeof(T).Name, part, x, y).AddComponent<T>();
		Clips(enemy.gameObject, "Walk", "Die/0.5");
		// The upper box spans y -0.1 to 0.4 and the lower box spans y -0.45 to -0.05; Walk loops
		// while Die plays once for 0.5 seconds.
		enemy.Colliders = new[] { Box(enemy.gameObject, 0.8f, 0.5f, 0, 0.15f), Box(enemy.gameObject, 0.8f, 0.4f, 0, -0.25f) };
		Sprite("Body", enemy.transform);
	}
}
