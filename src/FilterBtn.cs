using UnityEngine;
using DG.Tweening;

/// <summary>
/// Filter button of a CanvasTab: full alpha while its filter is active, dimmed otherwise.
/// </summary>
public class FilterBtn : MonoBehaviour
{
	public float inactiveAlpha = 0.4f;

	public void Activate()
	{
		Fade(1f);
	}

	public void Deactivate()
	{
		Fade(inactiveAlpha);
	}

	private void Fade(float alpha)
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(alpha, 0.2f);
	}
}
