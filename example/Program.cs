// The start: does the host's part for the game's scripts. It builds the Menu and Game scenes in code, with
// blank placeholders for the missing art, and drives frames from typed commands (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// Each asset is an empty object that carries only its name, which is all that shows; the
	/// credits picture, for one, prints as "picture: concept art".
	/// </summary>
	static T Art<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };
	/// <summary>
	/// Blanks("caustic", 4) gives textures named "caustic 0" to "caustic 3", and the scenery tests
	/// follow the stepping by these names.
	/// </summary>
	static Texture[] Blanks(string name, int count) => Enumerable.Range(0, count).Select(i => Art<Texture>(name + " " + i)).ToArray();

	static GameObject Child(GameObject parent, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	/// <summary>
	/// Engine.Load runs this while it builds, so Awake reaches these components only once the whole
	/// scene exists. The AudioSource, set to play on awake, then prints its clip.
	/// </summary>
	public static void Menu()
	{
		var music = new GameObject("Game Music");
		music.AddComponent<MusicSingleton>();
		var source = music.AddComponent<AudioSource>();
		source.clip = Art<AudioClip>("Caribbean Nights");
		source.playOnAwake = true;
		var menu = new GameObject("Main Menu").AddComponent<MainMenu>();
		menu.skin = new GUISkin { font = Art<Font>("menu font") };
		menu.concept = Art<Texture>("concept art");
	}

	public static void Game()
	{
		var player = new GameObject("Player") { tag = "Player" };
		var fish = player.AddComponent<FishController>();
		fish.drag = 0.1f;
		fish.force = 0.01f;
		fish.controlsWasd = fish.controlsArrows = true;
		fish.gulp = Art<AudioClip>("gulp");
		player.AddComponent<Animator>();
		player.AddComponent<AudioSource>();
		// The stub looks for contacts only between objects with a Collider.
		player.AddComponent<Collider>();
		Child(player, "body").AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
		fish.bubbles = Child(player, "bubbles").AddComponent<ParticleSystem>();
		// Engine.Prefab takes the player and its children out of the scene, so they get no Awake,
		// Start or updates. The manager only holds them through its player field.
		Engine.Prefab(player);

		var bot = new GameObject("Bot Fish") { tag = "botfish" };
		var botFish = bot.AddComponent<BotFish>();
		botFish.smallColor = new Color(0.3f, 0.8f, 0.4f);
		botFish.bigColor = new Color(0.8f, 0.2f, 0.1f);
		bot.AddComponent<Animator>();
		bot.AddComponent<Collider>();
		bot.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
		Engine.Prefab(bot);

		var manager = new GameObject("GameManager").AddComponent<Gamemanager>();
		manager.player = player;
		manager.botFish = bot;
		manager.spawnRate = 1;
		manager.player1Color = new Color(1, 0.6f, 0);
		manager.player2Color = new Color(0.2f, 0.4f, 1);
		manager.font = Art<Font>("game font");

		var light = new GameObject("Caustics");
		light.transform.position = new Vector3(0, 10, 0);
		var flipper = light.AddComponent<CookieFlipper>();
		flipper.caustics = Blanks("caustic", 4);
		flipper.speed = 0.1f;
		flipper.windSpeed = 0.01f;
		var caustics = light.AddComponent<Light>();
		caustics.cookieSize = 2;
		caustics.cookie = flipper.caustics[0];

		var water = new GameObject("Water");
		var waves = water.AddComponent<WaterAnimator>();
		waves.norms = Blanks("water", 4);
		waves.speed = 0.1f;
		waves.windSpeed = 0.05f;
		var surface = new Material();
		surface.SetTexture("_BumpMap", waves.norms[0]);
		water.AddComponent<Renderer>().materials = new[] { surface };

		var plant = new GameObject("Plant");
		plant.transform.position = new Vector3(3, 0.5f, 1);
		plant.AddComponent<RandomSway>();
		plant.AddComponent<Animator>();
		plant.AddComponent<AnimationSpeed>().Speed = 0.5f;
	}

	/// <summary>
	/// LoadLevel only records the name. The first frame runs an empty scene and loads the menu at
	/// its end, and the second sends Start and fills Engine.gui with the menu's text.
	/// </summary>
	public static void Start(bool webPlayer)
	{
		Engine.Reset();
		// This is set before the menu loads, so its scripts see it from Awake on.
		Application.isWebPlayer = webPlayer;
		Engine.scenes["Menu"] = Menu;
		Engine.scenes["Game"] = Game;
		Application.LoadLevel("Menu");
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>
	/// Each line is one command; an unknown word or a number that doesn't parse does nothing. After
	/// a click or press, a further frame runs without it, so a button fires once and a scene it
	/// loads gets its Start and first GUI. In "click Local Multiplayer" the rest keeps its inner
	/// space.
	/// </summary>
	public static void Run(string line)
	{
		var words = line.Trim().Split(' ');
		string rest = line.Trim().Substring(words[0].Length).Trim();
		if (words[0] == "click")
		{
			Engine.click = rest;
			Engine.Frame();
			Engine.click = null;
			Engine.Frame();
		}
		else if (words[0] == "press" && Hold(rest, 1))
			Engine.Frame();
		else if (words[0] == "hold" && words.Length == 3 && int.TryParse(words[2], out int frames))
			Hold(words[1], frames);
		else if (words[0] == "wait" && int.TryParse(rest, out int count))
			for (int i = 0; i < count; i++)
				Engine.Frame();
		else if (words[0] == "show")
			foreach (var g in Engine.scene)
				Console.WriteLine(g.ToString());
	}

	static bool Hold(string keys, int frames)
	{
		// Key names are split on '+' and matched against KeyCode names, ignoring case, so "a+d"
		// holds A and D. One unknown name cancels the whole command.
		var codes = keys.Split('+').Select(key => Enum.TryParse(key, true, out KeyCode code) ? code : (KeyCode?)null).ToList();
		if (codes.Contains(null))
			return false;
		Engine.held.UnionWith(codes.Cast<KeyCode>());
		// Pressed keys count for the first frame only, as GetKeyDown reads them. Held keys last
		// for all the frames and are dropped afterwards.
		Engine.pressed.UnionWith(Engine.held);
		for (int i = 0; i < frames; i++)
		{
			Engine.Frame();
			Engine.pressed.Clear();
		}
		Engine.held.Clear();
		return true;
	}

	static void Main(string[] args)
	{
		Start(args.Contains("webplayer"));
		var shown = new List<string>();
		// The loop starts on an empty line, which runs no command, so the menu text is printed
		// before any input; it ends when input ends.
		for (string line = ""; line != null; line = Console.ReadLine())
		{
			Run(line);
			// The GUI is printed only when its text has changed since the last print, with each
			// line, including those inside a multi-line label, behind "| ".
			if (!Engine.gui.SequenceEqual(shown))
			{
				shown = Engine.gui.ToList();
				foreach (var text in shown)
					Console.WriteLine("| " + text.Replace("\n", "\n| "));
			}
		}
	}
}
