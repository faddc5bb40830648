using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Start button of the XKeyscore analysis. Shown while a run is possible; during a run it takes
/// no clicks and counts down the time left.
/// </summary>
public class PatchBtn : MonoBehaviour
{
	public CanvasGroup grp;
	public Text label;
	public Text countdown;
	public ProcessingWheel wheel;
	public string idleText = "START ANALYSIS";
	public string processingText = "ANALYSING";

	private bool isVisible;
	private bool processing;

	void Start()
	{
		if (!isVisible)
		{
			grp.alpha = 0f;
			SetInput(false);
		}
		label.text = processing ? processingText : idleText;
	}

	public void OnClick()
	{
		if (isVisible && !processing)
		{
			XkeyscoreView.GetInstance().StartAnalysis();
		}
	}

	public void Show()
	{
		isVisible = true;
		grp.DOKill();
		grp.DOFade(1f, 0.2f);
		SetInput(!processing);
	}

	public void Hide()
	{
		isVisible = false;
		grp.DOKill();
		grp.DOFade(0f, 0.2f);
		SetInput(false);
	}

	public void StartProcessing()
	{
		processing = true;
		label.text = processingText;
		wheel.FadeIn();
		SetInput(false);
	}

	public void StopProcessing()
	{
		processing = false;
		label.text = idleText;
		countdown.text = string.Empty;
		wheel.FadeOut();
		SetInput(isVisible);
	}

	/// <summary>
	/// Seconds left, rounded up: 17.2 shows as 00:00:18.
	/// </summary>
	public void SetCountdown(float seconds)
	{
		countdown.text = TimeToString.FromSeconds(Mathf.Ceil(Mathf.Max(0f, seconds)));
	}

	void SetInput(bool on)
	{
		grp.interactable = on;
		grp.blocksRaycasts = on;
	}
}
