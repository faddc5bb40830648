// Stand-in for DOTween's tweens (Tween, Tweener, settings chained on them, easing): value tweens with delay, ease, loops and callbacks.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public class Tween
	{
		const double Eps = 1e-4;
		internal object target;
		internal float delay, duration;
		internal Ease ease = Ease.OutQuad;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenCallback onComplete;
		internal bool active = true, started;
		internal int createdFrame;
		internal double elapsed;

		internal Tween()
		{
		}

		internal virtual void Begin()
		{
		}

		internal virtual void Apply(float k)
		{
		}

		internal void Advance(float dt)
		{
			elapsed += dt;
			double p = elapsed - delay;
			if (p < -Eps)
				return;
			if (!started && !Start())
				return;
			if (duration <= 0f || (loops > 0 && p >= (double)duration * loops - Eps))
			{
				Finish();
				return;
			}
			int loop = (int)Math.Floor(p / duration);
			float frac = Math.Clamp((float)((p - (double)loop * duration) / duration), 0f, 1f);
			if (loopType == LoopType.Yoyo && loop % 2 == 1)
				frac = 1f - frac;
			if (!Guard(() => Apply(Easing.Evaluate(ease, frac))))
				active = false;
		}

		bool Start()
		{
			started = true;
			if (!Guard(Begin))
				active = false;
			return active;
		}

		void Finish()
		{
			active = false;
			bool backAtStart = loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0;
			Guard(() => Apply(backAtStart ? 0f : 1f));
			if (onComplete != null)
				Guard(() => onComplete());
		}

		public void Kill(bool complete = false)
		{
			if (!active)
				return;
			if (!complete || (target is UnityEngine.Object o && o == null))
			{
				active = false;
				return;
			}
			if (!started && !Start())
				return;
			Finish();
		}

		static bool Guard(Action action)
		{
			try
			{
				action();
				return true;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return false;
			}
		}
	}

	public abstract class Tweener : Tween
	{
		public abstract Tweener ChangeStartValue(object newStartValue, float newDuration = -1);
	}

	internal sealed class TweenerCore<T> : Tweener
	{
		DOGetter<T> getter;
		DOSetter<T> setter;
		T start, end;
		bool hasStart;
		Func<T, T, float, T> lerp;
		Func<T, T, T> fixEnd;

		internal static TweenerCore<T> Make(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp, Func<T, T, T> fixEnd = null)
		{
			TweenerCore<T> t = new TweenerCore<T> { target = target, getter = getter, setter = setter, end = end, duration = duration, lerp = lerp, fixEnd = fixEnd };
			DOTween.Add(t);
			return t;
		}

		internal override void Begin()
		{
			if (!hasStart)
				start = getter();
			if (fixEnd != null)
				end = fixEnd(start, end);
		}

		internal override void Apply(float k)
		{
			setter(lerp(start, end, k));
		}

		public override Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
		{
			start = newStartValue is T v ? v : (T)Convert.ChangeType(newStartValue, typeof(T));
			hasStart = true;
			if (newDuration > 0f)
				duration = newDuration;
			elapsed = 0;
			started = false;
			return this;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		/// <summary>
		/// These settings take effect whenever they are called, even on a running tween; DOTween's
		/// SetDelay and SetLoops have no effect once the tween has started.
		/// </summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
			t.loopType = loopType;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	internal static class Easing
	{
		const float S = 1.70158f;

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InQuad: return t * t;
				case Ease.OutQuad: return t * (2f - t);
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutQuint:
					if (t < 0.5f)
						return 16f * t * t * t * t * t;
					t -= 1f;
					return 1f + 16f * t * t * t * t * t;
				case Ease.InBack: return t * t * ((S + 1f) * t - S);
				case Ease.OutBack: t -= 1f; return t * t * ((S + 1f) * t + S) + 1f;
				case Ease.InOutBack:
					const float s2 = S * 1.525f;
					t *= 2f;
					if (t < 1f)
						return 0.5f * t * t * ((s2 + 1f) * t - s2);
					t -= 2f;
					return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
				case Ease.OutBounce:
					if (t < 1f / 2.75f)
						return 7.5625f * t * t;
					if (t < 2f / 2.75f)
					{
						t -= 1.5f / 2.75f;
						return 7.5625f * t * t + 0.75f;
					}
					if (t < 2.5f / 2.75f)
					{
						t -= 2.25f / 2.75f;
						return 7.5625f * t * t + 0.9375f;
					}
					t -= 2.625f / 2.75f;
					return 7.5625f * t * t + 0.984375f;
			}
			return t;
		}
	}
}
