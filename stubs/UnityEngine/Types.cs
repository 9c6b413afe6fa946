// A stand-in for the Unity engine (4.x API), which can't be had here: values, built-in components, input, screen
// and GUI. Nothing is drawn or played: the GUI is kept as text, and sounds, addresses and scripts are printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public override string ToString() => $"({x:0.###}, {y:0.###})";
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
		public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###})";
	}

	/// <summary>
	/// This keeps only the angles it was built from, unlike Unity's Quaternion, which stores four
	/// components and reads eulerAngles back within 0 to 360. So Euler(0, -90, 0) reads back as -90
	/// here rather than 270.
	/// </summary>
	public struct Quaternion
	{
		public Vector3 eulerAngles;
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color black => new Color(0, 0, 0);
		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		public override string ToString() => $"RGBA({r:0.###}, {g:0.###}, {b:0.###}, {a:0.###})";
	}

	public struct Rect
	{
		/// <summary>
		/// The arguments are dropped, unlike Unity's Rect, which stores them.
		/// </summary>
		public Rect(float x, float y, float width, float height) { }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float SmoothStep(float from, float to, float t)
		{
			t = Clamp(t, 0, 1);
			t = -2 * t * t * t + 3 * t * t;
			return to * t + from * (1 - t);
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static float value => (float)random.NextDouble();
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + value * (max - min);
		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(value * 2 - 1, value * 2 - 1, value * 2 - 1);
				while (Vector3.Distance(v, Vector3.zero) > 1);
				return v;
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// This is a fixed 0.02 s for every frame and message, whereas Unity reports the measured
		/// frame time, and fixedDeltaTime inside FixedUpdate.
		/// </summary>
		public static float deltaTime => Engine.step;
	}

	public enum KeyCode { Space, Escape, W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow }

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key);
	}

	public static class Application
	{
		public static bool isWebPlayer;
		public static void LoadLevel(string name) => Engine.level = name;
		public static void OpenURL(string url) => Console.WriteLine("open: " + url);
		// The hiscore page is a host that is not rebuilt: its script is printed, not run.
		public static void ExternalEval(string script) => Console.WriteLine("page script: " + script);
	}

	public class WWW
	{
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}

	public struct Resolution { public int width, height; }

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
		public static bool fullScreen { get; internal set; }
		/// <summary>
		/// This is always 1920x1080, whereas Unity reports the desktop's actual mode.
		/// </summary>
		public static Resolution currentResolution => new Resolution { width = 1920, height = 1080 };
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
			Console.WriteLine($"screen: {width}x{height} {(fullscreen ? "full screen" : "windowed")}");
		}
	}

	public enum TextAnchor { UpperCenter, MiddleCenter }

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
	}

	public class GUISkin : Object
	{
		public Font font;
		public GUIStyle label = new();
	}

	public static class GUI
	{
		static GUISkin current;
		public static GUISkin skin { get => current ??= new GUISkin(); set => current = value; }
		public static Color color;
		public static void Label(Rect position, string text) => Engine.gui.Add(text);
	}

	/// <summary>Layout is a renderer's work: only labels and buttons are kept, labels as their text, buttons as [text].</summary>
	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void FlexibleSpace() { }
		public static void Label(string text, string style = null) => Engine.gui.Add(text);
		public static void Label(Texture image) => Engine.gui.Add("picture: " + image.name);
		public static bool Button(string text, string style = null)
		{
			Engine.gui.Add("[" + text + "]");
			return text == Engine.click;
		}
	}

	public class Texture : Object { }
	public class Font : Object { }
	public class AudioClip : Object { }
	public class Collider : Component { }

	public class Animator : Component
	{
		public float speed = 1;
		public override string ToString() => $"Animator speed {speed:0.###}";
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
		bool playing;
		public void Play() => playing = true;
		public override string ToString() => $"ParticleSystem rate {emissionRate}{(playing ? " playing" : "")}";
	}

	public class Light : Component
	{
		public float cookieSize = 10;
		public Texture cookie;
		public override string ToString() => $"Light cookie {cookie?.name}";
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool playOnAwake;
		void Awake() { if (playOnAwake) Play(); }
		public void Play() => Console.WriteLine("audio: play " + clip?.name);
		public void Stop() => Console.WriteLine("audio: stop " + clip?.name);
		public void PlayOneShot(AudioClip clip) => Console.WriteLine("audio: play once " + clip?.name);
	}

	public class Material : Object
	{
		public Color color = Color.white;
		readonly Dictionary<string, Texture> textures = new();
		readonly Dictionary<string, Vector2> offsets = new();
		public Material() { }
		public Material(Material source)
		{
			color = source.color;
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		public void SetTexture(string name, Texture texture) => textures[name] = texture;
		public Vector2 GetTextureOffset(string name) => offsets.GetValueOrDefault(name);
		public void SetTextureOffset(string name, Vector2 offset) => offsets[name] = offset;
		public override string ToString() => color + string.Concat(textures.Select(t => $" {t.Key} {t.Value?.name} offset {GetTextureOffset(t.Key)}"));
	}

	public class Renderer : Component
	{
		Material[] shared = new Material[0];
		public Material material => shared[0];
		// Hands out copies: an edited array has to be assigned back.
		public Material[] materials
		{
			get => shared.Select(m => new Material(m)).ToArray();
			set => shared = value;
		}
		public override string ToString() => "Renderer " + string.Join(", ", shared.Select(m => m.ToString()));
	}
}
