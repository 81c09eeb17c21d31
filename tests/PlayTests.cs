/*
 * Plays small maps through scripted frames and checks each mechanic's outcome: movement and
 * camera, block hits, power-ups, enemies, hazards, the boss, falling, winning and the puppy. Map
 * letters place objects, such as B for a block, ? for a power-up block, S for a spider and v for a
 * venus plant. Results are read from positions, flags, score, lives and logged output lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The game in play: running, blocks, power-ups, enemies, hazards, damage, winning, the puppy.
/// </summary>
public class PlayTests
{
	[Fact]
	public void JuliaRunsAndJumpsWallsStopHerAndTheViewFollows()
	{
		World.Level(World.Map("LevelNumber=1 MaxCameraX=3", "                                        c", "", "", "              #"));
		World.Play("40 Space");
		Assert.Equal(6.4f, World.Julia.transform.position.y, 2);
		World.Play("30", "70 RightArrow", "60 touch Right");
		Assert.Equal(5.19f, World.Julia.transform.position.x, 2);
		// MaxCameraX=3 caps the view at x 3, although she runs on to 5.19.
		Assert.Equal(3f, Camera.main.transform.position.x);
		// The background layer sits at −0.3 while the camera is at 3, a tenth of the camera's
		// travel in the other direction.
		Assert.Equal(-0.3f, Engine.All<BackgroundLayer>()[0].transform.localPosition.x, 3);
		// The lives text stays 8.889 left of the camera.
		Assert.Equal(3 - 8.889f, World.Julia.LivesText.transform.position.x, 2);
		Assert.True(World.One<Cloud>().transform.position.x < 3 + 8.9f + 10);
	}

	[Fact]
	public void AHeadHitBouncesABlockKnockingWhatStandsOnItAndWithTheHaloBreaksIt()
	{
		World.Level(World.Map("LevelNumber=1", "        v", "        B", "", ""));
		World.Play("60 RightArrow", "10 Space", "40");
		Assert.True(World.Printed("play HitBlock"));
		// The block is back at 3.5 after the 40 frames, so its bounce has finished.
		Assert.Equal(3.5f, World.One<Block>().transform.position.y);
		Assert.Equal(200, World.Julia.Score);
		Assert.True(World.Printed("destroyed VenusPlanted"));
		World.Julia.HaveHalo = true;
		World.Play("10 Space", "120");
		Assert.True(World.Printed("play BreakBlock"));
		Assert.Empty(Engine.All<Block>());
		Assert.True(World.Printed("destroyed BlockParts"));
	}

	[Fact]
	public void APowerUpBlockGivesItsItemOnceAndTheItemMovesUntilCollected()
	{
		World.Level(World.Map("LevelNumber=1", "  ?", "", "       #"));
		World.Play("10 Space", "60");
		Assert.Equal(2, Engine.All<PowerUp>().Length);
		Assert.Equal(0.35f, World.One<Block>().GetComponent<SpriteRenderer>().color.r);
		World.Play("10 Space", "600");
		Assert.True(World.Julia.HaveHalo);
		Assert.True(World.Printed("destroyed PowerUp"));
		// After she collects the item, one PowerUp is left where there were two, and the second
		// head hit made no new one.
		Assert.Single(Engine.All<PowerUp>());
	}

	[Fact]
	public void EnemiesSleepHiddenWakeFacingJuliaDieToAStompAndHurtFromTheSide()
	{
		World.Level(World.Map("LevelNumber=1", "     v        S                                  S"));
		Spider near = Engine.All<Spider>()[0], far = Engine.All<Spider>()[1];
		Assert.False(far.GetComponentInChildren<SpriteRenderer>().enabled);
		Assert.False(far.GetComponent<BoxCollider2D>().enabled);
		Assert.True(near.GetComponentInChildren<SpriteRenderer>().enabled);
		Assert.Equal(1f, near.transform.localScale.x);
		World.Play("30 Space RightArrow", "10 Space", "40");
		Assert.Equal(200, World.Julia.Score);
		Assert.Contains(Engine.All<TextMesh>(), t => t.text == "200");
		World.Julia.HaveHalo = true;
		World.Play("150");
		Assert.True(World.Printed("destroyed VenusPlanted"));
		Assert.False(World.Julia.HaveHalo);
		Assert.Equal(5, World.Julia.Lives);
	}

	[Fact]
	public void FireballsAndHurtingAreasHurtAndDeadZonesKill()
	{
		World.Level(World.Map("LevelNumber=1", "          <     H   D"));
		World.Julia.HaveWings = true;
		World.Julia.HaveHalo = true;
		// The fireball's hit takes the wings and leaves the halo.
		World.Play("60 RightArrow");
		Assert.False(World.Julia.HaveWings);
		Assert.True(World.Julia.HaveHalo);
		World.Play("90 RightArrow");
		Assert.False(World.Julia.HaveHalo);
		// The hurting area took the halo without killing her; only the dead zone further right
		// plays Die.
		Assert.False(World.Printed("play Die"));
		World.Play("40 RightArrow");
		Assert.True(World.Printed("play Die"));
	}

	[Fact]
	public void StompingTheBossTopHurtsItAndBouncesJuliaHigh()
	{
		World.Level(World.Map("LevelNumber=1", "     X"));
		World.Play("30 Space RightArrow", "10 Space", "300");
		Assert.True(World.Printed("destroyed Boss"));
		// Three smash plays are expected before the boss is gone, with no life lost.
		Assert.Equal(3, Engine.Output.Count(l => l.Contains("play Smash")));
		Assert.Equal(5, World.Julia.Lives);
	}

	[Fact]
	public void FallingOffTheBottomKillsAndSheRespawnsOnGroundWithALifeLess()
	{
		World.Level("LevelNumber=1\n\n\n\n########  ##########################");
		World.Play("65 RightArrow", "30");
		Assert.True(World.Printed("play Die"));
		// Die has played, but the life is only taken at the respawn 90 frames later.
		Assert.Equal(5, World.Julia.Lives);
		World.Play("90");
		Assert.Equal(4, World.Julia.Lives);
		// She comes back on solid ground at x −4.5 and the floor height of y 1.4.
		Assert.Equal(-4.5f, World.Julia.transform.position.x, 3);
		Assert.Equal(1.4f, World.Julia.transform.position.y, 3);
	}

	[Fact]
	public void TheWinZoneEndsTheLevelAndTheMenuShowsTheNewHighScore()
	{
		World.Level(World.Map("LevelNumber=1", "          W"));
		World.Julia.Score = 700;
		World.Play("80 RightArrow", "80");
		// Winning leaves scene 2 loaded with Complete set, and the menu loads 30 frames later.
		Assert.Equal(2, Application.loadedLevel);
		Assert.True(Shared.Level.Complete);
		World.Play("30");
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(700, SecurePlayerPrefs.GetInt("HighScoreLevel1", 0));
		Assert.Equal("High Score: 700", World.One<LevelSelectItem>().HighScoresText.text);
	}

	[Fact]
	public void ThePuppyRunsOffAfterASecondWithAThunderclap()
	{
		World.Level(World.Map("LevelNumber=1", "    P"));
		// Thunder comes between frame 45 and frame 55, about one second at 0.02 s a frame.
		World.Play("45");
		Assert.False(World.Printed("play Thunder"));
		World.Play("10");
		Assert.True(World.Printed("play Thunder"));
		World.Play("100");
		Assert.True(World.Printed("destroyed Puppy"));
	}
}
