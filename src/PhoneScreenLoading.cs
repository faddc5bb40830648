using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Screen shown while the backdoor connects to the phone: a status line and a bar that fills
/// while the phone's data is pulled.
/// </summary>
public class PhoneScreenLoading : MonoBehaviour
{
	public CanvasGroup grp;
	public Image bar;
	public Text status;

	void Awake()
	{
		grp.alpha = 0f;
		bar.fillAmount = 0f;
	}

	public void Show(string s)
	{
		status.text = s;
		bar.DOKill();
		bar.fillAmount = 0f;
		grp.DOKill();
		grp.DOFade(1f, 0.2f);
	}

	/// <summary>
	/// Fills the bar over duration seconds, then calls onComplete.
	/// </summary>
	public void Load(string s, float duration, TweenCallback onComplete)
	{
		status.text = s;
		bar.DOKill();
		bar.DOFillAmount(1f, duration).SetEase(Ease.Linear).OnComplete(onComplete);
	}

	public void Hide()
	{
		bar.DOKill();
		grp.DOKill();
		grp.DOFade(0f, 0.2f);
	}
}
