using UnityEngine;
using DG.Tweening;

/// <summary>
/// Show/Hide flicker its CanvasGroup on or off; StartGlitch flickers it until StopGlitch.
/// </summary>
public class Glitch : MonoBehaviour
{
	public float glitchAlpha = 0.3f;
	public float glitchSpeed = 0.05f;

	private bool isVisible = true;

	public void Show(float delay = 0f)
	{
		isVisible = true;
		Flicker(1f, delay);
	}

	public void Hide(float delay = 0f)
	{
		isVisible = false;
		Flicker(0f, delay);
	}

	public void StartGlitch()
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.alpha = isVisible ? 1f : 0f;
		if (isVisible)
			grp.DOFade(glitchAlpha, glitchSpeed).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
	}

	public void StopGlitch()
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.alpha = isVisible ? 1f : 0f;
	}

	// Three steps (on, off, on) ending at alpha.
	private void Flicker(float alpha, float delay)
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(alpha, glitchSpeed).SetLoops(3, LoopType.Yoyo).SetDelay(delay);
	}
}
