using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base of the phone's app screens (calls, contacts, emails...). The screen starts hidden, opens
/// over the home screen from its launcher icon and closes on Home.
/// </summary>
public class PhoneAppBase : MonoBehaviour
{
	public PhoneApp launcher;
	public bool isOpen;

	void Awake()
	{
		if (launcher != null)
		{
			launcher.app = this;
		}

		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	public void Open()
	{
		isOpen = true;
		transform.SetAsLastSibling();

		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(1f, 0.2f);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	/// <summary>
	/// Also sends Back, so an open sidebar (or a playing voicemail) is closed with the app.
	/// </summary>
	public void Close()
	{
		if (!isOpen)
		{
			return;
		}

		isOpen = false;
		SendMessage("Back", SendMessageOptions.DontRequireReceiver);

		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(0f, 0.2f);
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
}
