using UnityEngine;
using DG.Tweening;

/// <summary>
/// Fades the CanvasGroup of its object over the given duration (0 is instant); a hidden group
/// takes no input.
/// </summary>
public class TweenFade : MonoBehaviour
{
	public void FadeIn(float duration = 0.3f)
	{
		Fade(1f, duration);
	}

	public void FadeOut(float duration = 0.3f)
	{
		Fade(0f, duration);
	}

	private void Fade(float alpha, float duration)
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		if (duration <= 0f)
			grp.alpha = alpha;
		else
			grp.DOFade(alpha, duration);
		grp.interactable = alpha > 0f;
		grp.blocksRaycasts = alpha > 0f;
	}
}
