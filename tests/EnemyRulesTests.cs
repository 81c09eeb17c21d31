/*
 * Loads small text maps and steps frames to check three enemy rules: enemies far from the view
 * start with their collider off, a venus plant is removed once it falls 30 behind the view, a
 * spider turns back before a wall, and fireballs move at fixed speeds.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of enemies and fireballs.
/// </summary>
public class EnemyRulesTests
{
	[Fact]
	public void EnemiesWakeWithinFiveOfTheViewAndGoPastThirty()
	{
		World.Level(World.Map("LevelNumber=1", "                     SS", "                     v"));
		Spider[] spiders = Engine.All<Spider>();
		Assert.True(spiders[0].GetComponent<BoxCollider2D>().enabled);
		Assert.False(spiders[1].GetComponent<BoxCollider2D>().enabled);
		// With the view's left edge 8.889 left of her, the plant at x 13 ends 29.8 behind it here
		// and 30.2 behind after the move below.
		World.Julia.transform.position = new Vector3(13 + 30 + 8.889f - 0.2f, 1.4f, 0);
		World.Play("1");
		VenusPlanted venus = World.One<VenusPlanted>();
		Assert.Equal(13f, venus.transform.position.x);
		World.Julia.transform.position = new Vector3(13 + 30 + 8.889f + 0.2f, 1.4f, 0);
		World.Play("1");
		Assert.False(venus);
	}

	[Fact]
	public void AnEnemyStopsShortOfAWallAndTurns()
	{
		World.Level(World.Map("LevelNumber=1", "              #  S  #"));
		Spider spider = World.One<Spider>();
		float least = float.MaxValue;
		for (int i = 0; i < 60; i++) {
			World.Play("1");
			least = Math.Min(least, spider.transform.position.x);
		}
		Assert.Equal(6.91f, least, 3);
		Assert.Equal(-1f, spider.transform.localScale.x);
	}

	[Fact]
	public void AGuidedFireballSteersTowardJulia()
	{
		World.Level(World.Map("LevelNumber=1", "                    G", "                    <", "", ""));
		World.Play("30");
		Fireball[] fireballs = Engine.All<Fireball>();
		Assert.Equal(3.5f, fireballs[0].transform.position.y);
		// At speed 4 over 31 steps of 0.02 s the straight fireball covers 2.48, ending near 9.52,
		// while the guided one drops a third as fast, 0.83.
		Assert.Equal(12 - 31 * 4 * 0.02f, fireballs[0].transform.position.x, 2);
		Assert.Equal(4.5f - 31 * 4 / 3f * 0.02f, fireballs[1].transform.position.y, 2);
	}
}
