using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Loading sweep over the satellite map, shown while imagery or a snapshot is acquired. Calls back
/// when done; a new load replaces a running one.
/// </summary>
public class SatelliteViewLoader : MonoBehaviour
{
	public CanvasGroup grp;
	public Image bar;
	public Text percent;
	public float duration = 1f;
	public AudioSource audioSrc;

	private TweenCallback onComplete;
	private bool loading;

	void Start()
	{
		if (!loading)
		{
			grp.alpha = 0f;
		}
	}

	void Update()
	{
		if (loading)
		{
			UpdatePercent();
		}
	}

	public void StartLoading(TweenCallback cb)
	{
		onComplete = cb;
		loading = true;

		grp.DOKill();
		grp.alpha = 1f;
		bar.DOKill();
		bar.fillAmount = 0f;
		bar.DOFillAmount(1f, duration).SetEase(Ease.InOutQuad).OnComplete(OnLoaded);

		if (audioSrc != null)
		{
			audioSrc.Play();
		}
	}

	void UpdatePercent()
	{
		percent.text = Mathf.RoundToInt(bar.fillAmount * 100f) + "%";
	}

	void OnLoaded()
	{
		loading = false;
		UpdatePercent();
		grp.DOFade(0f, 0.2f);

		// Cleared before the call, since the callback may start the next load.
		TweenCallback cb = onComplete;
		onComplete = null;
		if (cb != null)
		{
			cb();
		}
	}
}
