/*
 * Checks the level strip's stepping, dragging and spring-back through its x offset and selected
 * index, and the FPS counter's text and colour at set frame times.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules of the level strip and the FPS counter.
/// </summary>
public class MenuRulesTests
{
	static readonly string Flat = World.Map("LevelNumber=1");

	static float Offset { get { return MainMenu.Instance.LevelSelect.transform.localPosition.x; } }

	[Fact]
	public void AHeldArrowStepsEveryHalfSecondAndAReversalStepsAtOnce()
	{
		World.ClearPrefs();
		World.Start(0, Flat, Flat, Flat, Flat);
		// Right is held for 20 frames, fewer than the 25 in half a second, so only the press
		// itself has stepped.
		World.Play("30", "20 RightArrow");
		Assert.Equal(1, MainMenu.Instance.LevelSelect.SelectedIndex);
		World.Play("10 RightArrow");
		Assert.Equal(2, MainMenu.Instance.LevelSelect.SelectedIndex);
		World.Play("1 LeftArrow");
		Assert.Equal(-4f, Offset);
	}

	[Fact]
	public void DragsAndFlingsOvershootByFiveAndSpringBack()
	{
		World.ClearPrefs();
		World.Start(0, Flat, Flat);
		World.Play("2", "10 drag Target 20");
		Assert.Equal(5f, Offset);
		Assert.Equal(0, MainMenu.Instance.LevelSelect.SelectedIndex);
		World.Play("20");
		Assert.Equal(0f, Offset);

		World.Play("4 drag Target -12");
		// Items sit 4 apart, so the last item, at index 2, rests at −8, and the overshoot limit of
		// 5 stops the drag at −13.
		Assert.Equal(-13f, Offset);
		World.Play("20");
		Assert.Equal(-8f, Offset);
		Assert.Equal(2, MainMenu.Instance.LevelSelect.SelectedIndex);
	}

	[Fact]
	public void TheFpsCounterIsYellowUnderThirtyAndRedUnderTen()
	{
		World.Level(Flat);
		TextMesh fps = World.One<HUDFPS>().GetComponent<TextMesh>();
		Engine.FrameTime = 0.05f;
		World.Play("25");
		Assert.Equal("20.00 FPS", fps.text);
		Assert.Equal(Color.yellow, fps.color);
		Engine.FrameTime = 0.2f;
		World.Play("6");
		Assert.Equal("5.00 FPS", fps.text);
		Assert.Equal(Color.red, fps.color);
	}
}
