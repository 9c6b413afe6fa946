using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as a player does, through the start's scenes and typed commands.
public static class Session
{
	static readonly StringWriter output = new();

	public static string Start(params string[] commands)
	{
		System.Console.SetOut(output);
		output.GetStringBuilder().Clear();
		Host.Start(false);
		string started = output.ToString();
		return started + Run(commands);
	}

	public static string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (var command in commands)
			Host.Run(command);
		return output.ToString();
	}

	public static Gamemanager Manager => GameObject.Find("GameManager").GetComponent<Gamemanager>();
	public static GameObject Player(string name = "1") => GameObject.Find(name);
	public static FishController Fish(string name = "1") => Player(name).GetComponent<FishController>();
	public static Color Colour(GameObject g) => g.GetComponentInChildren<Renderer>().materials[1].color;
	public static GameObject[] Bots => GameObject.FindGameObjectsWithTag("botfish");

	// Runs the frames one by one and reads the value after each.
	public static List<T> Watch<T>(int frames, System.Func<T> read) => Enumerable.Range(0, frames).Select(i => { Run("wait 1"); return read(); }).ToList();

	// No more bot fish: the spawner waits out its current wait, then all but for ever.
	public static void Quiet()
	{
		Manager.spawnRate = 1e6f;
		Run("wait 55");
		foreach (var bot in Bots)
			Object.Destroy(bot);
	}

	// Puts a still bot fish of the size on the player; returns what the contact's frame printed.
	public static string Feed(float size, string player = "1")
	{
		var fish = (GameObject)Object.Instantiate(Manager.botFish, Player(player).transform.position, Quaternion.identity);
		fish.GetComponent<BotFish>().SetParameters(size, 0);
		return Run("wait 1");
	}

	// The hiscore test, in a process of its own, since the page's loader goes in once a process: in the web
	// player, a meal, two deaths in one round and one in the next.
	static void Main()
	{
		Host.Start(true);
		Run("click Local Multiplayer", "wait 1");
		Feed(0.1f);
		Feed(0.5f, "2");
		Feed(0.5f);
		Run("press Space", "wait 1");
		Feed(0.5f);
	}
}
