using UnityEngine;
using DG.Tweening;

/// <summary>
/// The desktop layer (apps, nav, viewport). isVisible is set at once, before the fade ends.
/// </summary>
public class Desktop : MonoBehaviour {

	public bool isVisible = false;

	private CanvasGroup grp;

	void Start() {
		grp = GetComponent<CanvasGroup>();
		grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	public void FadeIn(float delay, float duration) {
		isVisible = true;
		Group().DOKill();
		Group().DOFade(1f, duration).SetDelay(delay);
		Group().interactable = true;
		Group().blocksRaycasts = true;
	}

	public void FadeOut() {
		isVisible = false;
		Group().DOKill();
		Group().DOFade(0f, 0.5f);
		Group().interactable = false;
		Group().blocksRaycasts = false;
	}

	private CanvasGroup Group() {
		if (grp == null) {
			grp = GetComponent<CanvasGroup>();
		}
		return grp;
	}
}
