/*
 * Loads a flat or small map, scripts key presses through World.Play, and reads Julia's height,
 * score and lives. Jump heights are sampled frame by frame through Peak and Glide. Damage comes
 * both from play and from direct calls to Die. Several expected values assume a frame of 0.02 s.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of Julia's moves, damage, score and respawn.
/// </summary>
public class JuliaRulesTests
{
	static readonly string Flat = World.Map("LevelNumber=1");

	/// <summary>
	/// Steps one frame at a time so that no height between frames is missed, and returns the
	/// highest y seen; with frames 0 it returns float.MinValue.
	/// </summary>
	static float Peak(string step, int frames)
	{
		float peak = float.MinValue;
		for (int i = 0; i < frames; i++) {
			World.Play(step);
			peak = Math.Max(peak, World.Julia.transform.position.y);
		}
		return peak;
	}

	/// <summary>
	/// The height she glides at: the first in the air that holds for two frames.
	/// </summary>
	static float Glide(string step, int frames)
	{
		float last = float.NaN;
		for (int i = 0; i < frames; i++) {
			World.Play(step);
			float y = World.Julia.transform.position.y;
			// Standing on the floor leaves y at 1.4 for many frames, so the 1.5 threshold stops a
			// resting height from counting as a glide.
			if (y == last && y > 1.5f) {
				return y;
			}
			last = y;
		}
		// If no height in the air held for two frames, the last y is returned, or NaN when frames
		// is 0.
		return last;
	}

	[Fact]
	public void JumpsGoFiveUpWhileHeldGlideOnReleaseAndWingsGoEight()
	{
		World.Level(Flat);
		World.Play("5 Space");
		Assert.Equal(3.1f, Glide("1", 10), 2);
		World.Play("40");
		World.Julia.HaveWings = true;
		Assert.Equal(9.4f, Glide("1 Space", 80), 3);
		World.Play("5");
		float y = World.Julia.transform.position.y;
		World.Play("1");
		// While she glides with wings, one frame drops her 8 × 0.02 = 0.16.
		Assert.Equal(y - 8 * 0.02f, World.Julia.transform.position.y, 3);
	}

	[Fact]
	public void AStompBouncesSmallAndTheScoreChainResetsOnLanding()
	{
		World.Level(World.Map("LevelNumber=1", "     v", "     v   v"));
		World.Play("30 Space RightArrow", "10 Space");
		float y = 0;
		// The loop ends on the frame the stomp first scores, so y holds her height one frame
		// before it, the base for the 1.5 bounce.
		while (World.Julia.Score == 0) {
			y = World.Julia.transform.position.y;
			World.Play("1");
		}
		Assert.Equal(y + 1.5f, Glide("1", 30), 3);
		World.Play("100");
		Assert.Equal(600, World.Julia.Score);
		World.Play("40 Space RightArrow", "100");
		// Landing reset the chain, so the next stomp adds 200 again: 600 becomes 800.
		Assert.Equal(800, World.Julia.Score);
	}

	[Fact]
	public void HerHeadStopsUnderACeilingAndHerFeetLandOnALedge()
	{
		World.Level(World.Map("LevelNumber=1", "  #", "", "        ###"));
		Assert.Equal(2.19f, Peak("1 Space", 30), 3);
		Assert.Equal(1.4f, World.Julia.transform.position.y, 3);
		World.Play("45 RightArrow", "20 RightArrow Space", "40");
		Assert.Equal(2.4f, World.Julia.transform.position.y, 3);
	}

	[Fact]
	public void HitsTakeWingsThenHaloThenHerLifeWithAGraceWhileHurtPlays()
	{
		World.Level(Flat);
		Julia julia = World.Julia;
		julia.HaveWings = julia.HaveHalo = true;
		// The second hit lands in the same frame, inside the grace, so only the wings are lost.
		julia.Die(false);
		julia.Die(false);
		Assert.False(julia.HaveWings);
		Assert.True(julia.HaveHalo);
		World.Play("76");
		julia.Die(false);
		Assert.False(julia.HaveHalo);
		World.Play("76");
		julia.Die(false);
		Assert.True(World.Printed("play Die"));

		World.Level(Flat);
		World.Julia.HaveWings = World.Julia.HaveHalo = true;
		// A fatal hit skips the wings-then-halo order and kills at once.
		World.Julia.Die(true);
		Assert.False(World.Julia.HaveHalo);
		Assert.True(World.Printed("play Die"));
	}

	[Fact]
	public void SheRespawnsAtTheCheckpointSheIsInOrTheLevelRestarts()
	{
		const string Floor = "\n###########  ######################";
		World.Level("LevelNumber=1 UseCheckpoints=True\n\n\n    C" + Floor);
		World.Play("100 RightArrow", "120");
		Assert.Equal(4, World.Julia.Lives);
		Assert.Equal(-4f, World.Julia.transform.position.x);
		World.Level("LevelNumber=1 UseCheckpoints=True\n\n\n              C" + Floor);
		World.Play("100 RightArrow", "120");
		// Scene 2 loads twice, the first time from World.Level, so the level restarted instead of
		// respawning her, and lives stay at 5.
		Assert.Equal(2, Engine.Output.FindAll(l => l.Contains("load scene 2")).Count);
		Assert.Equal(5, World.Julia.Lives);
	}

	[Fact]
	public void TheGroundSearchStepsBackPastBlocks()
	{
		World.Level("LevelNumber=1\n\n         B\n\n\n#############  ####################");
		World.Play("120 RightArrow", "120");
		Assert.Equal(4, World.Julia.Lives);
		Assert.Equal(-4f, World.Julia.transform.position.x, 3);
	}

	[Fact]
	public void WithNoLivesLeftTheGameIsOver()
	{
		World.Level(Flat);
		World.Julia.Lives = 0;
		World.Julia.Die(true);
		World.Play("100");
		Assert.Equal(2, Application.loadedLevel);
		World.Play("10");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void PowerUpsGiveHaloThenWingsThenALife()
	{
		World.Level(Flat);
		for (int i = 0; i < 3; i++) {
			var item = UnityEngine.Object.Instantiate(World.Julia.PowerUp).GetComponent<PowerUp>();
			item.gameObject.SetActive(true);
			World.Play("1");
			Assert.Equal(new[] { i == 0, i == 1, i == 2 }, new[] { item.Halo.activeSelf, item.Wings.activeSelf, item.Life.activeSelf });
			World.Julia.HitBy(item);
		}
		Assert.True(World.Julia.HaveHalo && World.Julia.HaveWings);
		Assert.Equal(6, World.Julia.Lives);
	}
}
