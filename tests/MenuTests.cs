/*
 * xUnit facts for the menu scene. Each starts the host, clicks buttons by their exact text, and
 * checks Engine.gui and the printed lines for the music, full screen, mute, credits and the two
 * game modes.
 */
using UnityEngine;
using Xunit;
using static Session;

public class MenuTests
{
	// Ticks the box and clears it again: what each click printed, and the box's state after it.
	static void Toggle(string box, string on, string off)
	{
		Assert.Contains(on, Start($"click {box} ☐"));
		Assert.Contains($"[{box} ☑]", Engine.gui);
		Assert.Contains(off, Run($"click {box} ☑"));
		Assert.Contains($"[{box} ☐]", Engine.gui);
	}

	[Fact]
	public void OpensOnTheMenuWithItsMusic()
	{
		Assert.Contains("audio: play Caribbean Nights", Start());
		// Checkboxes carry their state in the button text, so a click has to name ☐ or ☑ to match.
		Assert.Equal(new[] { "Fisk", "[Singleplayer]", "[Local Multiplayer]", "[Fullscreen ☐]", "[Mute ☐]", "[Credits]" }, Engine.gui);
	}

	[Fact]
	public void SingleplayerIsOneFishOnWasdAndArrows()
	{
		Start("click Singleplayer", "wait 1");
		Assert.Null(Player("2"));
		Assert.True(Fish().controlsWasd && Fish().controlsArrows);
	}

	[Fact]
	public void LocalMultiplayerIsTwoFishWithTheirOwnKeysAndColoursAndSmallerBotFish()
	{
		Start("click Local Multiplayer", "wait 1");
		Assert.Equal(Manager.player1Color, Colour(Player("1")));
		Assert.Equal(Manager.player2Color, Colour(Player("2")));
		Assert.True(Fish("1").controlsWasd && !Fish("1").controlsArrows && Fish("2").controlsArrows && !Fish("2").controlsWasd);

		// A spawn interval of one frame gives one bot a frame: more than 90 in 150 frames. In
		// multiplayer each is at least 0.2 under maxSpawnSize.
		Manager.spawnRate = Engine.step;
		Run("wait 150");
		Assert.True(Bots.Length > 90);
		Assert.All(Bots, f => Assert.True(f.GetComponent<BotFish>().size <= Manager.maxSpawnSize - 0.2f + 1e-5f));
	}

	[Fact]
	public void FullscreenTogglesAtTheDesktopResolution()
	{
		Toggle("Fullscreen", "screen: 1920x1080 full screen", "screen: 1920x1080 windowed");
	}

	[Fact]
	public void MuteStopsAndRestartsTheMusicAndSilencesTheGulp()
	{
		Toggle("Mute", "audio: stop Caribbean Nights", "audio: play Caribbean Nights");
		Start("click Mute ☐", "click Singleplayer", "wait 1");
		// While muted, a meal prints no gulp.
		Assert.Equal("", Feed(0.1f));
		Assert.Empty(Bots);
	}

	[Fact]
	public void CreditsOpenTheMusicAddressAndTheConceptArt()
	{
		Start("click Credits");
		Assert.Equal(4, Engine.gui.Count);
		Assert.Contains("open: http://composer.example/", Run("click Music: Caribbean Nights by Lee Harbor"));
		Run("click Concept art: Kim Vale");
		Assert.Equal(new[] { "picture: concept art", "[Back to credits]" }, Engine.gui);
		Run("click Back to credits");
		Assert.Contains("[Concept art: Kim Vale]", Engine.gui);
		Run("click Back to menu");
		Assert.Contains("[Singleplayer]", Engine.gui);
	}

	[Fact]
	public void TheMusicLivesOnAcrossSceneLoads()
	{
		Start("click Mute ☐", "click Local Multiplayer");
		var music = MusicSingleton.GetInstance();
		// Back on the menu the music neither stops nor replays, only one Game Music object exists,
		// and the mute and mode flags survive the load.
		Assert.DoesNotContain("audio", Run("press Escape", "wait 1"));
		Assert.Same(music.gameObject, Assert.Single(Engine.scene, g => g.name == "Game Music"));
		Assert.Same(music, MusicSingleton.GetInstance());
		Assert.True(music.mute && music.localMultiplayer);
		Assert.Contains("[Mute ☑]", Engine.gui);
	}
}
