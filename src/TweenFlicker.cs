using UnityEngine;
using DG.Tweening;

/// <summary>
/// Brings its CanvasGroup in from hidden: FadeIn(delay) fades, FadeIn(true) flickers (on, off, on).
/// </summary>
public class TweenFlicker : MonoBehaviour
{
	public float duration = 0.3f;
	public float flickerSpeed = 0.05f;

	public void FadeIn(float delay)
	{
		CanvasGroup grp = HideNow();
		grp.DOFade(1f, duration).SetDelay(delay);
	}

	public void FadeIn(bool flicker)
	{
		CanvasGroup grp = HideNow();
		if (flicker)
			grp.DOFade(1f, flickerSpeed).SetLoops(3, LoopType.Yoyo);
		else
			grp.DOFade(1f, duration);
	}

	private CanvasGroup HideNow()
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.alpha = 0f;
		return grp;
	}
}
