/*
 * Hover feedback for the avatar: the background fades to 0.1 alpha on hover and back to 0.05 on
 * leave.
 */
using UnityEngine;
using DG.Tweening;

public class ProfileAvatar : MonoBehaviour
{
	public CanvasGroup bg;

	public void OnMouseOver(){
		bg.DOKill ();
		bg.DOFade (0.1f, 0.2f);
	}

	public void OnMouseLeave(){
		bg.DOKill ();
		bg.DOFade (0.05f, 0.2f);
	}
}
