// Stand-in for DOTween's entry points (DOTween, DOVirtual, Ease, LoopType, TweenCallback): tweens advanced by Engine.TweenUpdate.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Linear, InQuad, OutQuad, InOutQuad, OutCubic, OutSine, InOutQuint, InBack, OutBack, InOutBack, OutBounce
	}

	public enum LoopType
	{
		Restart, Yoyo
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static bool hooked;
		static int lastFrame;

		internal static void Add(Tween t)
		{
			if (!hooked)
			{
				Engine.TweenUpdate += Update;
				hooked = true;
			}
			CheckReset();
			t.createdFrame = Time.frameCount;
			tweens.Add(t);
		}

		// Engine.Reset() starts the frame count again: tweens of the previous run are dropped.
		static void CheckReset()
		{
			if (Time.frameCount < lastFrame)
				tweens.Clear();
			lastFrame = Time.frameCount;
		}

		static void Update()
		{
			CheckReset();
			Tween[] live = tweens.ToArray();
			foreach (Tween t in live)
			{
				if (!t.active)
					continue;
				if (t.target is UnityEngine.Object o && o == null)
				{
					t.active = false;
					continue;
				}
				t.Advance(t.createdFrame == Time.frameCount ? 0f : Time.deltaTime);
			}
			tweens.RemoveAll(t => !t.active);
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return TweenerCore<float>.Make(null, getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k);
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return TweenerCore<Vector3>.Make(null, getter, setter, endValue, duration, (a, b, k) => a + (b - a) * k);
		}

		public static int Kill(object targetOrId, bool complete = false)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
			{
				// Only the tween's target is matched, by reference; DOTween's Kill also matches
				// tweens whose id equals targetOrId.
				if (t.active && t.target != null && ReferenceEquals(t.target, targetOrId))
				{
					t.Kill(complete);
					n++;
				}
			}
			return n;
		}

		public static int KillAll(bool complete = false)
		{
			int n = 0;
			foreach (Tween t in tweens.ToArray())
			{
				if (t.active)
				{
					t.Kill(complete);
					n++;
				}
			}
			return n;
		}
	}

	public static class DOVirtual
	{
		/// <summary>
		/// ignoreTimeScale is not read, so the delay runs on the same frame time as every other
		/// tween; in DOTween, true makes it count unscaled time.
		/// </summary>
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			Tween t = new Tween { duration = delay, onComplete = callback };
			DOTween.Add(t);
			return t;
		}
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening.Plugins.Options
{
	// src only imports this namespace; DOTween's plugin options are not needed by the calls it makes.
	public struct NoOptions
	{
	}
}
