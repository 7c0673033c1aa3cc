using System.Linq;
using UnityEngine;
using Xunit;

public class ScreensTests : GameTest
{
	// Job 10: the fade ends in the named level, then fades back in and leaves nothing behind.
	[Fact]
	public void FadeEndLoadsTheNamedLevelOnceBlackAndThenGoes()
	{
		var loaded = Levels("OpeningScene", "MainScene");
		MusicSingleton.clip = new AudioClip();
		FadeEndLogic.Raise("MainScene", 1, 1);

		Engine.Run(0.5f);
		Assert.Empty(loaded);
		GUIDrawing black = Engine.drawn.Single(d => d.depth == int.MinValue);
		Assert.InRange(black.position.width, Screen.width, Screen.width);
		Assert.True(MusicSingleton.volume < 0.05f);

		Engine.Run(0.6f);
		Assert.Equal(new[] { "MainScene" }, loaded);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(1, MusicSingleton.targetVolume);
		Assert.Equal(1, Count("FadeEnd"));

		Engine.Run(1.1f);
		Assert.Equal(0, Count("FadeEnd"));
		Assert.DoesNotContain(Engine.drawn, d => d.depth == int.MinValue);
		Assert.Equal(new[] { "MainScene" }, loaded);
	}

	[Fact]
	public void FadeEndLoadsALevelByIndex()
	{
		var loaded = Levels("OpeningScene", "Stage1101");
		FadeEndLogic.Raise(1, 0.5f, 0.5f);
		Engine.Run(0.6f);
		Assert.Equal(new[] { "Stage1101" }, loaded);
		Engine.Run(0.6f);
		Assert.Equal(0, Count("FadeEnd"));
	}
}
