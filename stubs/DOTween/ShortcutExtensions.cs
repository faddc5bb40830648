// Stand-in for DOTween's shortcut extensions (DOFade, DOColor, DOScale, DOMove, DOAnchorPos, DOKill...) on engine and UI objects.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static readonly Func<float, float, float, float> LerpF = (a, b, k) => a + (b - a) * k;
		static readonly Func<Vector2, Vector2, float, Vector2> LerpV2 = (a, b, k) => a + (b - a) * k;
		static readonly Func<Vector3, Vector3, float, Vector3> LerpV3 = (a, b, k) => a + (b - a) * k;
		static readonly Func<Color, Color, float, Color> LerpC = (a, b, k) => a + (b - a) * k;

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return TweenerCore<float>.Make(target, () => target.alpha, v => target.alpha = v, endValue, duration, LerpF);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return TweenerCore<float>.Make(target, () => target.color.a, v =>
			{
				Color c = target.color;
				c.a = v;
				target.color = c;
			}, endValue, duration, LerpF);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return TweenerCore<Color>.Make(target, () => target.color, v => target.color = v, endValue, duration, LerpC);
		}

		public static Tweener DOColor(this Material target, Color endValue, float duration)
		{
			return TweenerCore<Color>.Make(target, () => target.color, v => target.color = v, endValue, duration, LerpC);
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			endValue = Math.Clamp(endValue, 0f, 1f);
			return TweenerCore<float>.Make(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, LerpF);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return TweenerCore<Vector3>.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, LerpV3);
		}

		/// <summary>
		/// DOTween's DOMove, DOLocalMove, DOAnchorPos and DOSizeDelta also take an optional
		/// snapping flag that rounds the tweened values to whole numbers; these stubs have no such
		/// parameter.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return TweenerCore<Vector3>.Make(target, () => target.position, v => target.position = v, endValue, duration, LerpV3);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return TweenerCore<Vector3>.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, LerpV3);
		}

		/// <summary>
		/// DOTween's DORotate and DOLocalRotate also take a RotateMode, Fast by default; these
		/// stubs have none and always turn the short way round.
		/// </summary>
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			return TweenerCore<Vector3>.Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, LerpV3, ShortestEnd);
		}

		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			return TweenerCore<Vector3>.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, LerpV3, ShortestEnd);
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			return TweenerCore<Vector2>.Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, LerpV2);
		}

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
		{
			return TweenerCore<Vector2>.Make(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, LerpV2);
		}

		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		public static int DOKill(this Material target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		// Rotation takes the short way round on each axis, as DOTween's default RotateMode.Fast does.
		static Vector3 ShortestEnd(Vector3 start, Vector3 end)
		{
			return new Vector3(start.x + Wrap(end.x - start.x), start.y + Wrap(end.y - start.y), start.z + Wrap(end.z - start.z));
		}

		static float Wrap(float d)
		{
			d %= 360f;
			if (d > 180f)
				d -= 360f;
			else if (d < -180f)
				d += 360f;
			return d;
		}
	}
}
