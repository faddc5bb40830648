using DG.Tweening;
using UnityEngine;

/// <summary>
/// The active chapter's badge on the mission center globe, shown while no chapter is open.
/// </summary>
public class ChapterVignette : Vignette
{
	public CanvasGroup grp;

	public void FadeIn()
	{
		grp.DOKill();
		grp.DOFade(1f, 0.2f);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void FadeOut()
	{
		grp.DOKill();
		grp.DOFade(0f, 0.2f);
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
}
