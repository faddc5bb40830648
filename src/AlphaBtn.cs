using UnityEngine;
using DG.Tweening;

/// <summary>
/// Button shown through the alpha of its CanvasGroup: enabled it is opaque and clickable,
/// disabled it is dimmed and takes no input.
/// </summary>
public class AlphaBtn : MonoBehaviour
{
	public float disabledAlpha = 0.2f;

	public void EnableBtn()
	{
		Set(1f, true);
	}

	public void DisableBtn()
	{
		Set(disabledAlpha, false);
	}

	private void Set(float alpha, bool enabled)
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(alpha, 0.2f);
		grp.interactable = enabled;
		grp.blocksRaycasts = enabled;
	}
}
