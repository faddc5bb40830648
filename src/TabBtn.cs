using UnityEngine;
using DG.Tweening;

/// <summary>
/// Tab header button: full alpha while its tab is selected, dimmed otherwise (still clickable).
/// </summary>
public class TabBtn : MonoBehaviour
{
	public float unselectedAlpha = 0.4f;

	public void Select()
	{
		Fade(1f);
	}

	public void Unselect()
	{
		Fade(unselectedAlpha);
	}

	private void Fade(float alpha)
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(alpha, 0.2f);
	}
}
