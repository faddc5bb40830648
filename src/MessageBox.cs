using UnityEngine;
using DG.Tweening;

/// <summary>
/// Message panel on the CanvasGroup of its object; it takes input only while shown.
/// </summary>
public class MessageBox : MonoBehaviour
{
	public float duration = 0.3f;

	public void FadeIn()
	{
		Fade(1f);
	}

	public void FadeOut()
	{
		Fade(0f);
	}

	private void Fade(float alpha)
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(alpha, duration);
		grp.interactable = alpha > 0f;
		grp.blocksRaycasts = alpha > 0f;
	}
}
