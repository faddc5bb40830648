using UnityEngine;
using DG.Tweening;

/// <summary>
/// Home screen of the phone with its app icons, shown once the phone is unlocked. The icons pop
/// in one after another.
/// </summary>
public class PhoneScreenHome : MonoBehaviour
{
	public CanvasGroup grp;

	void Awake()
	{
		grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	public void Show()
	{
		grp.DOKill();
		grp.DOFade(1f, 0.2f);
		grp.interactable = true;
		grp.blocksRaycasts = true;

		// Hidden icons are inactive, so only the phone's available apps pop, 0.05 s apart.
		float delay = 0f;
		foreach (PhoneApp app in GetComponentsInChildren<PhoneApp>())
		{
			app.transform.DOKill();
			app.transform.localScale = Vector3.zero;
			app.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(delay);
			delay += 0.05f;
		}
	}

	public void Hide()
	{
		grp.DOKill();
		grp.DOFade(0f, 0.2f);
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
}
