/*
 * xUnit facts that drive the game scene through host commands such as "click Singleplayer" or
 * "wait 44", then check the live objects, the GUI text in Engine.gui and the printed output that
 * Start, Run and Feed hand back. The helpers come from Session through the static import. Feed
 * takes a size, and each fact then checks whether the player ate or was eaten, what the score
 * reads and how the round ends.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Session;

public class GameTests
{
	[Fact]
	public void BotFishSpawnAtTheEdgesSwimAcrossAndArePooledForReuse()
	{
		// At 0.02 s a frame and spawnRate 1, no bot is expected within these 44 frames, and
		// exactly one within the next 11.
		Start("click Singleplayer", "wait 44");
		Assert.Empty(Bots);
		Run("wait 11");
		var fish = Assert.Single(Bots);
		var bot = fish.GetComponent<BotFish>();
		var position = fish.transform.position;
		Assert.InRange(Math.Abs(position.x), 7.5f, 8);
		Assert.InRange(bot.size, Manager.minSpawnSize, Manager.maxSpawnSize);
		Assert.Equal(position.x > 0 ? 180 : 0, fish.transform.rotation.eulerAngles.y);
		Assert.Equal(Color.Lerp(bot.smallColor, bot.bigColor, bot.size), Colour(fish));
		Run("wait 1");
		Assert.Equal(position.x > 0, fish.transform.position.x < position.x);

		// Past x 10 the bot is expected back in the manager's fishTank after one frame, and it is
		// the same object when it swims again.
		fish.transform.position = new Vector3(10.1f, 2, 0);
		Run("wait 1");
		Assert.Same(fish, Assert.Single(Manager.fishTank));
		Run("wait 55");
		Assert.Same(fish, Assert.Single(Bots));
		Assert.InRange(Math.Abs(fish.transform.position.x), 6.8f, 8); // respawned at most 22 frames ago
	}

	[Fact]
	public void HeldKeysPushTurnAndAnimateThePlayerInsideTheBand()
	{
		Start("click Singleplayer");
		Quiet();
		var fish = Fish();
		var transform = fish.transform;
		// Holding D pushes right, faces 0 degrees and sets the animator speed to 3; after release
		// the animator drops to 0 while the velocity decays but stays positive.
		Run("hold D 20");
		Assert.True(transform.position.x > 0.5f);
		Assert.Equal(0, transform.rotation.eulerAngles.y);
		Assert.Equal(3, fish.GetComponent<Animator>().speed);
		float speed = fish.velocity.x;
		Run("wait 10");
		Assert.InRange(fish.velocity.x, 0.01f, speed / 2);
		Assert.Equal(0, fish.GetComponent<Animator>().speed);

		Run("hold A 20");
		Assert.Equal(180, transform.rotation.eulerAngles.y);
		// With A and D both held, the fish keeps its last facing of 180.
		Run("hold A+D 5");
		Assert.Equal(180, transform.rotation.eulerAngles.y);

		// From x 5.95 at 0.1 a frame, the fish wraps to the far side, near -5.95.
		transform.position = new Vector3(5.95f, 2, 0);
		fish.velocity = new Vector2(0.1f, 0);
		Run("wait 1");
		Assert.Equal(-5.95f, transform.position.x, 0.1f);
		// The fish is expected to stop at the band's edges: y from its size up to 5 minus its
		// size.
		Run("hold S 100");
		Assert.Equal(fish.size, transform.position.y);
		Run("hold UpArrow 100");
		Assert.Equal(5 - fish.size, transform.position.y);
	}

	[Fact]
	public void AFishNoBiggerIsAMealThatGrowsThePlayerAndScores()
	{
		Start("click Singleplayer", "wait 1");
		Assert.Equal("audio: play once gulp\n", Feed(0.2f));
		Assert.Empty(Bots);
		Assert.Equal(0.208f, Fish().size, 0.0001f);
		// 0.208 × 0.4 + 0.75 gives 0.8332.
		Assert.Equal(0.208f * 0.4f + 0.75f, Manager.maxSpawnSize);
		Run("wait 20");
		Assert.Equal(0.208f, Player().transform.localScale.x, 0.0001f);
		// The last GUI line is the score: 0.2 / 0.208 × 0.2 × 1000 = 192.3, shown as "192".
		Assert.Equal("" + Mathf.RoundToInt(0.2f / Fish().size * 0.2f * 1000), Engine.gui[^1]);
	}

	[Fact]
	public void ABiggerFishEatsThePlayerAndOnlyTheFirstDeathCounts()
	{
		Start("click Singleplayer", "wait 1");
		Feed(0.5f);
		Assert.Null(Fish());
		Assert.True(Player().transform.FindChild("body") == null);
		Assert.True(Bots[0].transform.localScale.x > 0.5f);
		Assert.Contains("You have been eaten.\nPress Space to restart.", Engine.gui);

		// Two players pass through each other; after the first death no points count, and a second death
		// changes nothing.
		Start("click Local Multiplayer", "wait 1");
		var place = Player("2").transform.position;
		Player("2").transform.position = Player("1").transform.position;
		// Two overlapping players print nothing, so neither eats the other.
		Assert.Equal("", Run("wait 1"));
		Player("2").transform.position = place;
		Feed(0.5f, "2");
		Assert.Contains("Player 2 was fodder.\nPress space to restart.", Engine.gui);
		Feed(0.1f);
		Assert.True(Fish().size > 0.2f);
		// The meal eaten after player 2's death scores nothing, so the score stays "0".
		Assert.Equal("0", Engine.gui[^1]);
		Feed(0.5f);
		Assert.Null(Fish());
		// It is 2 here, against 10 after the win in the next fact.
		Assert.Equal(2, Manager.displayRestart);
	}

	[Fact]
	public void GrowingPast2Point8WinsTheRound()
	{
		Start("click Singleplayer", "wait 1");
		Fish().size = 2.79f;
		Run("wait 1");
		Feed(1.5f);
		Run("wait 20");
		Assert.Equal(10, Manager.displayRestart);
		Assert.Contains("ASDFASDFASDFASDFASDFASDF\nPress space to restart.", Engine.gui);
	}

	[Fact]
	public void SpaceRestartsOnlyAfterTheRoundEndsAndEscapeLeaves()
	{
		Start("click Singleplayer", "wait 1");
		var first = Player();
		Feed(0.1f);
		Run("press Space");
		Assert.Same(first, Player());
		Assert.Equal(new[] { "49" }, Engine.gui);
		Feed(0.5f);
		// Space does nothing before the round ends. After the player is eaten it reloads the
		// scene, giving a new player and a score of "0".
		Run("press Space", "wait 1");
		Assert.NotSame(first, Player());
		Assert.NotNull(Fish());
		Assert.Equal(new[] { "0" }, Engine.gui);
		Run("press Escape");
		Assert.Contains("Fisk", Engine.gui);
	}

	[Fact]
	public void TheRoundsScoreGoesToTheHiscorePageOnlyInTheWebPlayer()
	{
		Start("click Singleplayer", "wait 1");
		Assert.DoesNotContain("page script", Feed(0.5f));

		using var process = Process.Start(new ProcessStartInfo("dotnet", typeof(Session).Assembly.Location) { RedirectStandardOutput = true });
		var output = process.StandardOutput.ReadToEnd();
		Assert.Contains("page script: if (kongregate != null) kongregate.stats.submit(\"Score\", 49);\n", output);
		// The run must load the API first and then submit 49 and 0, in that order.
		Assert.Equal(new[] { "loadAPI", "49", "0" }, Regex.Matches(output, @"loadAPI|submit\(""Score"", (\d+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value));
	}

	[Fact]
	public void EachPlayersBubblesPlayAtARateThatChanges()
	{
		Start("click Local Multiplayer");
		Quiet();
		foreach (var name in new[] { "1", "2" })
		{
			var bubbles = Player(name).transform.FindChild("bubbles").GetComponent<ParticleSystem>();
			Assert.EndsWith("playing", bubbles.ToString());
			// Watch samples once a frame. Over 3000 frames each rate stays between 5 and 14 and
			// changes at least once.
			var rates = Watch(3000, () => bubbles.emissionRate);
			Assert.All(rates, r => Assert.InRange(r, 5, 14));
			Assert.Contains(rates, r => r != rates[0]);
		}
	}
}
