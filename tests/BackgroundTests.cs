using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests run one after another: the engine stand-in holds one scene at a time.
public class BackgroundTests
{
	/// <summary>
	/// xUnit creates a new instance for each test, so this rebuilds the scene and clears the
	/// previous test's objects.
	/// </summary>
	BackgroundManager manager = Program.BuildScene();

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame(0.1f);
	}

	void AssertTiles(params double[] xs)
	{
		foreach (Background background in manager.backgrounds)
			foreach (SpriteRenderer prefab in background.spriteRendererPrefabs)
				Assert.Equal(xs, Program.Tiles(prefab).Select(tile => Math.Round(tile.transform.position.x, 2)));
	}

	static void AssertShown(Background background, bool shown, float alpha)
	{
		foreach (SpriteRenderer prefab in background.spriteRendererPrefabs)
			Assert.All(Program.Tiles(prefab), tile => Assert.True(tile.enabled == shown && tile.color.a == alpha));
	}

	[Fact]
	public void StartLaysEveryLayerOutHiddenAroundTheMiddleTile()
	{
		AssertTiles(-42.66, 0, 42.66);
		foreach (Background background in manager.backgrounds)
		{
			AssertShown(background, false, 0);
			// 12.44 is half a tile, 21.33, less the camera's half width, 5 × 1920 / 1080 ≈ 8.89.
			Assert.Equal(12.44, background.rightBound, 2);
			Assert.Equal(-12.44, background.leftBound, 2);
		}
	}

	[Fact]
	public void CameraWithinTheBoundsMovesNoTile()
	{
		Frames(7);
		AssertTiles(-42.66, 0, 42.66);
	}

	[Theory]
	[InlineData("right", 0, 42.66, 85.32)]
	[InlineData("left", -85.32, -42.66, 0)]
	public void CameraPastABoundMovesTheFarTileAfterPointSevenSeconds(string direction, double left, double middle, double right)
	{
		// Two calls put the camera at 20, past the 12.44 bound, where one call, at 10, would not.
		// Six frames, 0.6 seconds, still leave the tiles in place, and the seventh moves the far
		// tile to the other end.
		Program.Run(direction);
		Program.Run(direction);
		Frames(6);
		AssertTiles(-42.66, 0, 42.66);
		Frames(1);
		AssertTiles(left, middle, right);
	}

	[Fact]
	public void ShowSpritesShowsEveryTileAtOnce()
	{
		manager.backgrounds[1].ShowSprites(true);
		AssertShown(manager.backgrounds[1], true, 1);
	}

	[Fact]
	public void FadeTakesOneSecondAndANewFadeStopsTheRunningOne()
	{
		Background background = manager.backgrounds[2];
		background.Fade(true);
		Frames(5);
		// Halfway through the one-second fade, alpha is halfway from 0 to 1.
		Assert.Equal(0.5, Program.Tiles(background.spriteRendererPrefabs[0])[0].color.a, 2);
		Frames(5);
		AssertShown(background, true, 1);
		background.Fade(false);
		Frames(5);
		// This fade-in starts from the 0.5 that the fade-out reached. A second later the tiles
		// must still be shown at full alpha, so the stopped fade-out must not act afterwards.
		background.Fade(true);
		Program.Run("wait");
		AssertShown(background, true, 1);
		background.Fade(false);
		Program.Run("wait");
		AssertShown(background, false, 0);
	}

	[Theory]
	[InlineData("20", 1, "Floresta 2")]
	[InlineData("35", 2, "Floresta Noite")]
	[InlineData("47", 0, "Floresta Viva")]
	public void InitializeShowsTheLevelsThemeAndLoopsItsSound(string level, int index, string clip)
	{
		Program.Run(level);
		for (int b = 0; b < manager.backgrounds.Length; b++)
			AssertShown(manager.backgrounds[b], b == index, (b == index) ? 1 : 0);
		Assert.Equal(clip, manager.audioSource.clip.name);
		Assert.True(manager.audioSource.loop && manager.audioSource.isPlaying);
	}

	[Fact]
	public void UpdateBackgroundCrossFadesOnlyWhenTheThemeChanges()
	{
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Program.Run("3");
		// Clearing the clip shows whether level 5, the same theme as level 3, sets the sound
		// again; it must not.
		manager.audioSource.clip = null;
		Program.Run("5");
		Program.Run("wait");
		AssertShown(manager.backgrounds[0], true, 1);
		Assert.Null(manager.audioSource.clip);
		Program.Run("20");
		Program.Run("wait");
		AssertShown(manager.backgrounds[0], false, 0);
		AssertShown(manager.backgrounds[1], true, 1);
		Assert.Equal("Floresta 2", manager.audioSource.clip.name);
		Assert.Equal(new[] { "Level: 5 BG: 0", "Level: 20 BG: 1" }, log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
	}

	[Fact]
	public void FollowPointMovesTenUnitsACall()
	{
		manager.MoveBackgroundRight();
		manager.MoveBackgroundRight();
		manager.MoveBackgroundLeft();
		Assert.Equal(10, manager.parallaxFollow.position.x);
	}

	[Fact]
	public void RepositionBackgroundMovesEveryBackgroundAtOnce()
	{
		Program.Run("right");
		Program.Run("right");
		Program.Run("reposition");
		// No frames run here: with the camera at 20, past the bound, the tiles move by one tile
		// width at once.
		AssertTiles(0, 42.66, 85.32);
	}

	[Fact]
	public void PoolKeepsItsCopiesAndGivesNoMoreThanMax()
	{
		ObjectPoolingManager pool = ObjectPoolingManager.Instance;
		GameObject prefab = new GameObject("rock");
		pool.CreatePool(prefab, 1, 2);
		// The name is already pooled, so this call is ignored and the pool holds one copy, not
		// two.
		pool.CreatePool(prefab, 2, 2);
		GameObject first = Assert.Single(pool.GetObjects("rock"));
		Assert.Same(first, pool.GetObject("rock"));
		first.SetActive(true);
		// The one copy is active and the pool is under its max of 2, so a new inactive copy is
		// made. Once both are active, the next call gives null.
		GameObject second = pool.GetObject("rock");
		Assert.False(second.activeSelf || second == first);
		second.SetActive(true);
		Assert.Null(pool.GetObject("rock"));
	}
}
