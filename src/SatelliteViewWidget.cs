using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Tracking panel of the satellite view, shown once an area is confirmed. It flashes while it
/// waits for a target and shows tracking errors ("Target Not Found", "Target Lost").
/// </summary>
public class SatelliteViewWidget : MonoBehaviour
{
	public CanvasGroup grp;
	public CanvasGroup errorGrp;
	public Text errorTxt;
	public Flash pending;
	public AudioSource errorAudio;

	void Start()
	{
		grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
		errorGrp.alpha = 0f;
	}

	public void FadeIn(float delay = 0f)
	{
		grp.DOKill();
		grp.DOFade(1f, 0.2f).SetDelay(delay);
		grp.interactable = true;
		grp.blocksRaycasts = true;
		StartPending();
	}

	public void FadeOut()
	{
		grp.DOKill();
		grp.DOFade(0f, 0.2f);
		grp.interactable = false;
		grp.blocksRaycasts = false;
		StopPending();
	}

	public void ShowError(string msg)
	{
		errorTxt.text = msg;
		errorGrp.DOKill();
		// Flickers in, the same three-step yoyo as the coordinate inputs.
		errorGrp.DOFade(1f, 0.05f).SetLoops(3, LoopType.Yoyo);
		if (errorAudio != null)
		{
			errorAudio.Play();
		}
	}

	public void HideError()
	{
		errorGrp.DOKill();
		errorGrp.alpha = 0f;
		errorTxt.text = string.Empty;
	}

	/// <summary>
	/// Waiting for a target: the pending marker blinks until a tracking starts.
	/// </summary>
	public void StartPending()
	{
		pending.StartFlash();
	}

	public void StopPending()
	{
		pending.StopFlash(true);
	}
}
