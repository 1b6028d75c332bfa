// A small replacement for DOTween, which no package registry serves: only the alpha fade of a
// SpriteRenderer, DOKill and OnComplete that the scripts call, advanced by the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public class Tween
	{
		internal SpriteRenderer target;
		internal float from, to, duration, time;
		Action onComplete;

		public Tween OnComplete(Action action)
		{
			onComplete = action;
			return this;
		}

		// Moves the alpha on by one frame; returns true, after running OnComplete, once it is done.
		internal bool Step(float deltaTime)
		{
			time += deltaTime;
			Color color = target.color;
			color.a = from + (to - from) * Math.Min(time / duration, 1);
			target.color = color;
			if (time < duration)
				return false;
			onComplete?.Invoke();
			return true;
		}
	}

	public static class ShortcutExtensions
	{
		class Runner : MonoBehaviour
		{
			public List<Tween> tweens = new List<Tween>();

			void Update()
			{
				foreach (Tween tween in tweens.ToArray())
					if (tween.Step(Time.deltaTime))
						tweens.Remove(tween);
			}
		}

		static List<Tween> Tweens => (UnityEngine.Object.FindObjectOfType<Runner>() ?? new GameObject("DOTween").AddComponent<Runner>()).tweens;

		public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			Tween tween = new Tween { target = target, from = target.color.a, to = endValue, duration = duration };
			Tweens.Add(tween);
			return tween;
		}

		public static void DOKill(this Component target)
		{
			Tweens.RemoveAll(tween => tween.target == target);
		}
	}
}
