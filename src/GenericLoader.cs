using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Loading bar on the Image of its object: fills from a start fraction to full over a duration,
/// then calls onComplete.
/// </summary>
public class GenericLoader : MonoBehaviour
{
	public float duration = 2f;

	public void StartLoading(TweenCallback onComplete)
	{
		StartLoading(duration, 0f, 0f, onComplete);
	}

	public void StartLoading(float time, float delay, float from, TweenCallback onComplete)
	{
		Image bar = GetComponent<Image>();
		bar.DOKill();
		bar.fillAmount = from;
		bar.DOFillAmount(1f, time).SetEase(Ease.Linear).SetDelay(delay).OnComplete(onComplete);
	}
}
