using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A window's miniature in its viewport tab: it follows the window, dims when the window loses
/// focus and pulses when a task ends out of view.
/// </summary>
public class ViewportThumbnail : MonoBehaviour
{
	public CanvasGroup grp;
	public RawImage icon;
	// Thumbnail units per container unit.
	public float scale = 0.1f;

	private RectTransform rect;

	void Awake()
	{
		rect = GetComponent<RectTransform>();
	}

	public void SetPosition(Vector2 pos)
	{
		rect.anchoredPosition = pos * scale;
	}

	public void FadeIn()
	{
		DOTween.Kill(grp);
		grp.DOFade(1f, 0.2f);
	}

	public void FadeOut()
	{
		DOTween.Kill(grp);
		grp.DOFade(0.5f, 0.2f);
	}

	public void AddPulse()
	{
		DOTween.Kill(icon);
		icon.DOFade(0.2f, 0.4f).SetLoops(-1, LoopType.Yoyo);
	}

	public void RemovePulse()
	{
		DOTween.Kill(icon);
		Color c = icon.color;
		c.a = 1f;
		icon.color = c;
	}
}
