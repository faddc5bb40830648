using UnityEngine;
using DG.Tweening;

/// <summary>
/// The focus ring drawn around the globe in the mission center. Scales like EarthShadow and fades
/// through its sprite's material, like EarthHalo.
/// </summary>
public class EarthZoomFocus : MonoBehaviour {

	private static EarthZoomFocus instance;

	public bool isVisible = true;

	private SpriteRenderer spriteRenderer;

	public static EarthZoomFocus GetInstance() {
		return instance;
	}

	void Start() {
		instance = this;
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	public void AnimScale(Vector3 scale) {
		transform.DOKill();
		transform.DOScale(scale, 0.2f).SetEase(Ease.OutQuad);
	}

	public void ResetScale() {
		transform.DOKill();
		transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutQuad);
	}

	public void FadeIn() {
		isVisible = true;
		FadeTo(1f);
	}

	public void FadeOut() {
		isVisible = false;
		FadeTo(0f);
	}

	private void FadeTo(float alpha) {
		Color c = spriteRenderer.material.color;
		c.a = alpha;
		spriteRenderer.material.DOKill();
		spriteRenderer.material.DOColor(c, 0.5f);
	}
}
