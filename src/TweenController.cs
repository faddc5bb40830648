using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shared fades for canvas groups: a shown group takes input, a hidden one lets clicks through.
/// </summary>
public class TweenController : Singleton<TweenController> {

	public float fadeDuration = 0.3f;

	public void CanvasGroupFadeIn(CanvasGroup grp) {
		grp.DOKill();
		grp.DOFade(1f, fadeDuration);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void CanvasGroupFadeOut(CanvasGroup grp) {
		grp.DOKill();
		grp.DOFade(0f, fadeDuration);
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
}
