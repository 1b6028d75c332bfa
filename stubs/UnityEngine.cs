// A plain stand-in of the Unity engine, which no package registry serves: only what the scripts
// call, and the engine's part that they rely on, the scene and its frame loop. No rendering, sound
// output, physics or hierarchy maths.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static GameObject Instantiate(GameObject original)
		{
			// The copy keeps the original's name and gets no Awake call here. Unity adds a (Clone)
			// suffix and calls Awake on an active copy.
			GameObject copy = (GameObject)original.MemberwiseClone();
			copy.components = original.components.Select(c => (Component)c.MemberwiseClone()).ToList();
			copy.components.ForEach(c => c.gameObject = copy);
			copy.transform = copy.GetComponent<Transform>();
			Engine.objects.Add(copy);
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			// This stub also finds components of inactive objects, unlike Unity's
			// FindObjectOfType, which skips them.
			return Engine.objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			(component as MonoBehaviour)?.Call("Awake");
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public void SetActive(bool value) => activeSelf = value;
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
	}

	public class Transform : Component
	{
		public Vector3 position, localScale;
		public Quaternion rotation;
		public Transform parent;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		internal void Call(string method)
		{
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
		}
	}

	// The engine's part: one scene at a time, and a frame that starts the new behaviours of the
	// active objects, then calls Update and LateUpdate on each.
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();

		public static void NewScene() => objects.Clear();

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			List<MonoBehaviour> active = objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour behaviour in active.Where(b => !b.started).ToList())
			{
				behaviour.started = true;
				behaviour.Call("Start");
			}
			active.ForEach(b => b.Call("Update"));
			active.ForEach(b => b.Call("LateUpdate"));
		}
	}

	public class Camera : Component
	{
		public float orthographicSize;
		/// <summary>
		/// Any camera counts here, whereas Unity's Camera.main takes the first enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main => FindObjectOfType<Camera>();
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		/// <summary>
		/// Alpha starts at 0 in this stub, while Unity's SpriteRenderer starts white and opaque.
		/// </summary>
		public Color color;
		public bool enabled = true;
	}

	public class Sprite : Object
	{
		public Bounds bounds;
	}

	public struct Bounds
	{
		public Vector3 size;
	}

	public struct Color
	{
		public float a;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop, isPlaying;

		public void Play() => isPlaying = true;
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 right => new Vector2(1, 0);
		public static Vector2 left => new Vector2(-1, 0);

		public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);

		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public struct Quaternion
	{
		public static Quaternion identity => default;
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed here, not the real screen size as in Unity.
		/// </summary>
		public static int width = 1920, height = 1080;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class SerializeField : Attribute { }
}
