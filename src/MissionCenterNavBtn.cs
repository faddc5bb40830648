/*
 * Fades a navigation button's CanvasGroup between hidden (alpha 0, no input), shown or inactive
 * (alpha 0.5) and active (alpha 1); Start applies the inspector flags.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MissionCenterNavBtn : MonoBehaviour {
	public CanvasGroup grp;
	public Text label;
    public Image icon;
	/// <summary>
	/// Activate and Deactivate both leave the button clickable; only Hide blocks input.
	/// </summary>
	public bool isActive;
	public bool isVisible;

	void Start () {
		if (isVisible) {
			Show ();
			if (isActive) {
				Activate ();
			} else {
				Deactivate ();
			}
		} else {
			Hide ();
		}
	}

	public void Activate () {
		isActive = true;
		DOTween.Kill(grp, false);
		grp.DOFade (1f, 0.2f);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void Deactivate () {
		isActive = false;
		DOTween.Kill(grp, false);
		grp.DOFade (0.5f, 0.2f);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void Show () {
		isVisible = true;
		DOTween.Kill(grp, false);
		grp.DOFade (0.5f, 0.2f);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void Hide () {
		isVisible = false;
		DOTween.Kill(grp, false);
		grp.DOFade (0f, 0.2f);
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
}
