using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One tracking option of the satellite widget (license plate, IMSI...). Its content holds the
/// input; tracking sends the typed target with this option's device to the satellite view.
/// </summary>
public class SatelliteViewWidgetOption : MonoBehaviour
{
	// Compared with the view data's TrackingDevice; the first option tracks plates.
	public string trackingDevice = "License Plate";
	public InputField input;
	public CanvasGroup content;
	public bool isContentVisible;
	public AudioSource audioSrc;

	void Start()
	{
		if (!isContentVisible)
		{
			SetContent(false, 0f);
		}
	}

	/// <summary>
	/// Opens or closes this option through its manager, so at most one option is open.
	/// </summary>
	public void ToggleContent()
	{
		SatelliteOptionsManager manager = GetComponentInParent<SatelliteOptionsManager>();
		if (manager != null && manager.options.Contains(this))
		{
			manager.ToggleContent(this);
		}
		else if (isContentVisible)
		{
			HideContent();
		}
		else
		{
			ShowContent();
		}
	}

	public void ShowContent()
	{
		SetContent(true, 0.2f);
		input.ActivateInputField();
		if (audioSrc != null)
		{
			audioSrc.Play();
		}
	}

	public void HideContent()
	{
		SetContent(false, 0.2f);
	}

	/// <summary>
	/// An empty input tracks nothing.
	/// </summary>
	public void Track()
	{
		if (!string.IsNullOrEmpty(input.text.Trim()))
		{
			SatelliteView.GetInstance().TrackTarget(input.text.Trim(), trackingDevice);
		}
	}

	void SetContent(bool visible, float duration)
	{
		isContentVisible = visible;
		content.DOKill();
		if (duration > 0f)
		{
			content.DOFade(visible ? 1f : 0f, duration);
		}
		else
		{
			content.alpha = visible ? 1f : 0f;
		}
		content.interactable = visible;
		content.blocksRaycasts = visible;
	}
}
