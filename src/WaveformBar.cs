using UnityEngine;
using DG.Tweening;

/// <summary>
/// One bar of an audio waveform: while animated its height (y scale) jumps between random
/// values; stopped, it settles at minScale.
/// </summary>
public class WaveformBar : MonoBehaviour
{
	public float minScale = 0.1f;
	public float maxScale = 1f;
	public float speed = 0.15f;

	private bool isAnimated;

	public void StartAnim()
	{
		if (!isAnimated)
		{
			isAnimated = true;
			Bounce();
		}
	}

	public void StopAnim()
	{
		isAnimated = false;
		transform.DOKill();
		Vector3 s = transform.localScale;
		s.y = minScale;
		transform.DOScale(s, 0.2f);
	}

	private void Bounce()
	{
		if (!isAnimated || this == null)
			return;
		Vector3 s = transform.localScale;
		s.y = Random.Range(minScale, maxScale);
		transform.DOScale(s, Random.Range(speed * 0.5f, speed)).SetEase(Ease.InOutQuad).OnComplete(Bounce);
	}
}
