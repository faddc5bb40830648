/*
 * Records the starting scale once, on first use, so every beat yoyoes between that base and base
 * times pulseScale, and stopping tweens back to the base instead of freezing mid-beat.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Beats its scale; Show and Hide also fade its CanvasGroup in or out.
/// </summary>
public class Pulse : MonoBehaviour
{
	public float pulseScale = 1.2f;
	public float duration = 0.5f;

	private Vector3 baseScale;
	private bool hasBase;

	void Awake()
	{
		Init();
	}

	private void Init()
	{
		if (!hasBase)
		{
			baseScale = transform.localScale;
			hasBase = true;
		}
	}

	public void StartPulse()
	{
		Init();
		// Killing running tweens and snapping to base first keeps restarts from stacking; with
		// pulseScale 1.2 each beat peaks at 1.2 times base.
		transform.DOKill();
		transform.localScale = baseScale;
		transform.DOScale(baseScale * pulseScale, duration).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
	}

	public void StopPulse()
	{
		Init();
		transform.DOKill();
		transform.DOScale(baseScale, 0.2f);
	}

	public void Show()
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(1f, 0.2f);
		StartPulse();
	}

	public void Hide()
	{
		StopPulse();
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(0f, 0.2f);
	}
}
