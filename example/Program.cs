// The start: plays the engine's and the scene's part. It builds the scene, runs one frame, as a
// scene load does, then makes one call per word on the command line and prints what it shows.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	static BackgroundManager manager;
	static bool initialized;

	public static void Main(string[] args)
	{
		BuildScene();
		foreach (string word in args)
		{
			Run(word);
			Print(word);
		}
	}

	// Screen 1920x1080; the main camera at x 0 with orthographic size 5 is the follow point; three
	// backgrounds of two layers each; the three ambient clips.
	public static BackgroundManager BuildScene()
	{
		Engine.NewScene();
		initialized = false;
		Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
		camera.orthographicSize = 5;
		new GameObject("GameManager").AddComponent<GameManager>();
		new GameObject("ObjectPoolingManager").AddComponent<ObjectPoolingManager>();
		SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
		sound.clips = new[] { "Floresta Viva", "Floresta 2", "Floresta Noite" }.Select(name => new AudioClip { name = name }).ToArray();
		manager = new GameObject("BackgroundManager").AddComponent<BackgroundManager>();
		manager.audioSource = manager.gameObject.AddComponent<AudioSource>();
		manager.parallaxFollow = camera.transform;
		manager.backgrounds = new Background[3];
		for (int b = 0; b < manager.backgrounds.Length; b++)
		{
			Background background = new GameObject("Background " + b).AddComponent<Background>();
			background.spriteRendererPrefabs = new SpriteRenderer[2];
			for (int layer = 0; layer < 2; layer++)
			{
				SpriteRenderer prefab = new GameObject("Background " + b + " layer " + layer).AddComponent<SpriteRenderer>();
				prefab.sprite = new Sprite { bounds = new Bounds { size = new Vector3(42.66f, 10, 0) } };
				background.spriteRendererPrefabs[layer] = prefab;
			}
			background.cameras = new[] { camera, camera };
			manager.backgrounds[b] = background;
		}
		Engine.Frame(0);
		return manager;
	}

	public static void Run(string word)
	{
		if (int.TryParse(word, out int level))
		{
			GameManager.Instance.Level = level;
			if (initialized)
				manager.UpdateBackground(level);
			else
				manager.Initialize(level);
			initialized = true;
		}
		else if (word == "right")
			manager.MoveBackgroundRight();
		else if (word == "left")
			manager.MoveBackgroundLeft();
		else if (word == "reposition")
			manager.RepositionBackground();
		else if (word == "wait")
			for (int i = 0; i < 10; i++)
				Engine.Frame(0.1f);
		else
			Console.WriteLine("words: a level number, right, left, reposition, wait");
	}

	// The layer's tiles from the pool, left to right.
	public static SpriteRenderer[] Tiles(SpriteRenderer prefab)
	{
		return ObjectPoolingManager.Instance.GetObjects(prefab.name).Select(go => go.GetComponent<SpriteRenderer>()).OrderBy(tile => tile.transform.position.x).ToArray();
	}

	static void Print(string word)
	{
		AudioSource source = manager.audioSource;
		Console.WriteLine(word + ": camera x " + manager.parallaxFollow.position.x + ", sound " + (source.isPlaying ? source.clip.name : "none"));
		for (int b = 0; b < manager.backgrounds.Length; b++)
		{
			foreach (SpriteRenderer prefab in manager.backgrounds[b].spriteRendererPrefabs)
			{
				SpriteRenderer[] tiles = Tiles(prefab);
				Console.WriteLine("  " + prefab.name + ": tiles at " + string.Join(", ", tiles.Select(tile => tile.transform.position.x))
					+ (tiles.All(tile => tile.enabled) ? ", shown" : ", hidden") + ", alpha " + tiles[0].color.a);
			}
		}
	}
}
