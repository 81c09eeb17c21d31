/*
 * Drives the game from boot, from the menu scene or from a level through World.Start and
 * World.Level, then reads scene numbers, logged output lines and object state. Logged lines such
 * as play, schedule, load scene and destroyed are matched with World.Printed or counted in
 * Engine.Output. Tests that depend on saved settings clear them first, so prefs from earlier tests
 * cannot change the result.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game outside play: boot, level select, starting a level, options, HUD, Facebook.
/// </summary>
public class MenuTests
{
	static readonly string Flat = World.Map("LevelNumber=1 MaxCameraX=20");

	[Fact]
	public void BootAppliesSavedVolumesLoadsTheMenuAndSchedulesTheMusic()
	{
		World.ClearPrefs();
		PlayerPrefs.SetFloat("Music", 0.25f);
		PlayerPrefs.SetFloat("Sound", 0.5f);
		World.Start(0, Flat);
		// 1000 frames make 20 seconds, long enough for both idle tracks to be scheduled after the
		// intro.
		World.Play("1000");
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(World.Printed("[1] play Intro at 0.02 volume 0.25"));
		// The idle tracks follow the intro at 7 s and then 12.8 s later, all at the saved music
		// volume of 0.25.
		Assert.True(World.Printed("schedule Idle1A at 7.02 volume 0.25"));
		Assert.True(World.Printed("schedule Idle1B at 19.82 volume 0.25"));
		Assert.Equal(0.5f, Shared.Instance.ThunderClip.volume);
	}

	[Fact]
	public void LevelSelectMovesWithKeysAndTapsAndShowsPlayAndHighScores()
	{
		World.ClearPrefs();
		SecurePlayerPrefs.SetInt("HighScoreLevel2", 1200);
		World.Start(0, Flat, Flat);
		// Two right presses with an idle frame between them step twice, to index 2, where the play
		// button is hidden.
		World.Play("30", "1 RightArrow", "1", "1 RightArrow", "20");
		Scroller strip = MainMenu.Instance.LevelSelect;
		Assert.Equal(2, strip.SelectedIndex);
		Assert.False(MainMenu.Instance.PlayBtn.activeSelf);
		Assert.Equal(2f, strip.Items[2].localScale.x);
		Assert.Equal(1.2f, strip.Items[0].localScale.x, 3);

		World.Play("1 click Card2", "20");
		Assert.Equal(1, strip.SelectedIndex);
		Assert.True(MainMenu.Instance.PlayBtn.activeSelf);
		var scores = strip.Items.Take(2).Select(t => t.GetComponent<LevelSelectItem>().HighScoresText.text);
		// A level with no saved score shows 0, and the saved 1200 shows with a thousands
		// separator.
		Assert.Equal(new[] { "High Score: 0", "High Score: 1,200" }, scores);
	}

	[Fact]
	public void FireStartsTheSelectedLevelReadyToPlay()
	{
		World.Level(World.Map("LevelNumber=1 MaxCameraX=20 Raining=True", "   x     S M                                          S           S"));
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(Shared.Instance.HauntedHouse.gameObject.activeSelf);
		Assert.Equal(0.2f, Shared.Instance.HauntedHouse.rain);
		Assert.Equal(0.7f, Camera.main.backgroundColor.g);
		Assert.Equal(-6f, World.Julia.transform.position.x);
		Assert.True(Shared.Instance.GameUI.activeSelf);
		// The spiders and the mantis are each given a distinct depth.
		Assert.Equal(new[] { -699f, -697f }, Engine.All<Spider>().Select(s => s.transform.position.z).Take(2));
		Assert.Equal(-693f, World.One<Mantis>().transform.position.z);
		Assert.Equal(new[] { true, true, true, false }, Engine.All<LevelPart>().Select(p => p.gameObject.activeSelf));
		Assert.True(World.Printed("destroyed DesignNote"));
	}

	[Fact]
	public void ALevelStartedOnItsOwnBootsFirstAndComesBack()
	{
		World.ClearPrefs();
		// Starting at scene 3 first loads scene 0, then comes back to scene 3 with level number 2.
		World.Start(3, Flat, World.Map("LevelNumber=2"));
		Assert.True(World.Printed("load scene 0"));
		World.Play("2");
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(2, Shared.Level.LevelNumber);
		Assert.True(World.Julia.gameObject.activeSelf);
	}

	[Fact]
	public void OptionsPauseSetAndSaveVolumesAndCloseRestartOrQuit()
	{
		World.Level(Flat);
		World.Play("30", "1 click Options", "1");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Shared.InputEnabled);
		World.Play("1 drag Music 0", "30 drag Sound 2");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("Music"));
		Assert.Equal(0.75f, Shared.Instance.SmashClip.volume);
		// Two smash plays are expected from the slider drags.
		Assert.Equal(2, Engine.Output.Count(l => l.Contains("play Smash")));
		World.Play("1 click OK", "1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Shared.Instance.Options.activeSelf);

		World.Play("1 Escape", "1 click Restart", "1");
		// The first load of scene 2 came from World.Level, so a count of 2 means Restart loaded it
		// again.
		Assert.Equal(2, Engine.Output.Count(l => l.Contains("load scene 2")));
		World.Play("1 P", "1 click Quit", "1");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void HudShowsLivesScoreAndAColouredFpsThatATapHides()
	{
		World.Level(Flat);
		World.Play("30");
		Assert.Equal("5", World.Julia.LivesText.text);
		Assert.Equal("0", World.Julia.ScoreText.text);
		var fps = Engine.All<HUDFPS>().Single().GetComponent<TextMesh>();
		Assert.Equal("50.00 FPS", fps.text);
		Assert.Equal(Color.green, fps.color);
		World.Play("1 touch FPS", "1");
		Assert.False(fps.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void FacebookLogsTheEventAndOpensThePage()
	{
		World.ClearPrefs();
		World.Start(0, Flat);
		World.Play("1", "1 click Facebook");
		Assert.True(World.Printed("analytics JuliasWorld ANDROID facebook  0"));
		Assert.True(World.Printed("open http://link.example/game-page"));
	}
}
