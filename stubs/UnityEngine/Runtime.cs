// A stand-in for the Unity engine (4.x API), which can't be had here: the objects, messages, frames,
// coroutines and scenes that the game's scripts rely on, plainly; contacts are spheres scaled by localScale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661 // equality stays by reference
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		internal virtual bool alive => !destroyed;

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => a is null || !a.alive ? b is null || !b.alive : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;

		/// <summary>
		/// Destruction is immediate here: the object leaves the scene and equals null at once,
		/// whereas Unity destroys it only after the current Update loop.
		/// </summary>
		public static void Destroy(Object o) => Engine.Destroy(o);
		/// <summary>
		/// The cast throws for a Component, whereas Unity keeps that component's whole GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) => Engine.kept.Add((GameObject)o);
		/// <summary>
		/// Only GameObjects can be cloned here; Unity's Instantiate also takes components and
		/// assets.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Clone((GameObject)original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone((GameObject)original, (position, rotation));
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = (T)Engine.Attach(this, new T());
			if (!Engine.building)
				Engine.Send(component, "Awake");
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.tag == tag).ToArray();

		// What a viewer sees of the object, for the host's `show`.
		public override string ToString() =>
			$"{name} [{tag}] at {transform.position} scale {transform.localScale.x:0.###} facing {transform.rotation.eulerAngles}: {string.Join(", ", components.Skip(1))}";
	}

	public class Component : Object
	{
		internal bool started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool alive => !destroyed && gameObject.alive;
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
		internal Component Copy() => (Component)MemberwiseClone();
		public override string ToString() => GetType().Name;
	}

	public class Transform : Component
	{
		Transform up;
		internal Vector3 localPosition;
		internal readonly List<Transform> children = new();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			set { up?.children.Remove(this); up = value; value?.children.Add(this); }
		}

		public Vector3 position
		{
			// Child positions simply add the parent's position, whereas Unity also applies the
			// parent's rotation and scale.
			get => up == null ? localPosition : up.position + localPosition;
			set => localPosition = up == null ? value : value - up.position;
		}

		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, it = routine });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => StartCoroutine(Repeat(methodName, time, repeatRate));

		IEnumerator Repeat(string methodName, float time, float repeatRate)
		{
			yield return new WaitForSeconds(time);
			while (true)
			{
				Engine.Send(this, methodName);
				yield return new WaitForSeconds(repeatRate);
			}
		}
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>The host's side: the scene, the frame loop, and the keys and clicks that the host feeds in.</summary>
	public static class Engine
	{
		public const float step = 0.02f;
		public static readonly List<GameObject> scene = new();
		public static readonly Dictionary<string, Action> scenes = new();
		public static readonly HashSet<KeyCode> held = new(), pressed = new();
		public static readonly List<string> gui = new();
		public static string click;
		internal static readonly HashSet<GameObject> kept = new();
		internal static string level;
		internal static bool building;
		static int frame;
		static readonly List<Routine> routines = new();
		static HashSet<(Collider, Collider)> touching = new();

		internal class Routine { public MonoBehaviour owner; public IEnumerator it; public int wake; }

		public static void Reset()
		{
			foreach (var g in scene.ToList())
				Destroy(g);
			kept.Clear();
			routines.Clear();
			touching.Clear();
			held.Clear();
			pressed.Clear();
			click = level = null;
			frame = 0;
			Screen.width = 1024;
			Screen.height = 768;
			Screen.fullScreen = false;
		}

		/// <summary>Takes an object the host has built, and its children, out of the scene: a prefab.</summary>
		public static void Prefab(GameObject g)
		{
			scene.Remove(g);
			foreach (var child in g.transform.children)
				Prefab(child.gameObject);
		}

		public static void Frame()
		{
			foreach (var c in Live())
				if (!c.started && c.alive)
				{
					c.started = true;
					Send(c, "Start");
				}
			Broadcast(Live(), "FixedUpdate");
			Contacts();
			Broadcast(Live(), "Update");
			foreach (var r in routines.ToList())
				if (r.wake <= frame)
					Step(r);
			gui.Clear();
			Broadcast(Live(), "OnGUI");
			if (level != null)
				Load();
			frame++;
		}

		static IEnumerable<Component> Live() => scene.ToList().SelectMany(g => g.components.ToList());

		static void Broadcast(IEnumerable<Component> components, string message, params object[] args)
		{
			foreach (var c in components)
				if (c.started)
					Send(c, message, args);
		}

		internal static void Send(Component c, string message, params object[] args)
		{
			if (c.alive)
				c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		internal static void Step(Routine r)
		{
			routines.Remove(r);
			if (!r.owner.alive || !r.it.MoveNext())
				return;
			// Waits are counted in frames of Engine.step, not real time: WaitForSeconds(0.1f)
			// wakes after 5 frames (never fewer than 1), and any other yielded value wakes after
			// one frame.
			r.wake = frame + (r.it.Current is WaitForSeconds w ? Math.Max(1, (int)Math.Round(w.seconds / step)) : 1);
			routines.Add(r);
		}

		// Trigger contacts: OnTriggerEnter on both objects when two colliders begin to overlap.
		static void Contacts()
		{
			var colliders = Live().OfType<Collider>().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!a.alive || !b.alive || Vector3.Distance(a.transform.position, b.transform.position) >= (a.transform.localScale.x + b.transform.localScale.x) / 2)
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					Broadcast(a.gameObject.components.ToList(), "OnTriggerEnter", b);
					Broadcast(b.gameObject.components.ToList(), "OnTriggerEnter", a);
				}
			touching = now;
		}

		static void Load()
		{
			var builder = scenes[level];
			level = null;
			foreach (var g in scene.ToList())
				if (!kept.Contains(g))
					Destroy(g);
			int first = scene.Count;
			building = true;
			builder();
			building = false;
			foreach (var c in scene.Skip(first).SelectMany(g => g.components).ToList())
				Send(c, "Awake");
		}

		internal static Component Attach(GameObject g, Component c)
		{
			c.gameObject = g;
			g.components.Add(c);
			return c;
		}

		internal static void Destroy(Object o)
		{
			if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else if (o is GameObject g)
			{
				g.destroyed = true;
				scene.Remove(g);
				kept.Remove(g);
				foreach (var child in g.transform.children)
					Destroy(child.gameObject);
			}
		}

		// Clones an object with its children and components; references into the original's hierarchy
		// point into the clone's.
		internal static GameObject Clone(GameObject original, (Vector3 position, Quaternion rotation)? at)
		{
			var map = new Dictionary<Object, Object>();
			var clone = Copy(original, null, map);
			if (at != null)
				(clone.transform.position, clone.transform.rotation) = at.Value;
			var components = map.Values.OfType<Component>().ToList();
			foreach (var c in components)
				for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (field.GetValue(c) is Object o && map.TryGetValue(o, out var copy))
							field.SetValue(c, copy);
			foreach (var c in components)
				Send(c, "Awake");
			return clone;
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
		{
			var n = new GameObject(g.name) { tag = g.tag };
			map[g] = n;
			map[g.transform] = n.transform;
			n.transform.parent = parent;
			n.transform.localPosition = g.transform.localPosition;
			n.transform.rotation = g.transform.rotation;
			n.transform.localScale = g.transform.localScale;
			foreach (var c in g.components.Skip(1))
			{
				var k = c.Copy();
				k.started = false;
				map[c] = Attach(n, k);
			}
			foreach (var child in g.transform.children)
				Copy(child.gameObject, n.transform, map);
			return n;
		}
	}
}
