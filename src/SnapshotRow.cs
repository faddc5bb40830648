using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base row of a satellite snapshot: a user and an address picked up over the area. Only the
/// target row becomes clickable, once the snapshot rounds have narrowed the list down to it.
/// </summary>
public class SnapshotRow : MonoBehaviour
{
	public string user;
	public string address;
	public string type;
	public bool isRowActive;
	public bool isClickable;
	public Color colorNormal = Color.white;
	public Color colorActive = Color.white;
	public AudioSource audioSrc;

	public virtual void Start()
	{
		RefreshTheme(GameController.GetInstance().theme);
	}

	/// <summary>
	/// A generic id: "USER" and four digits, with an eight-digit hex address.
	/// </summary>
	public virtual void AssignRandomId()
	{
		SetId("USER" + Random.Range(1000, 10000), Random.Range(0, int.MaxValue).ToString("X8"));
	}

	public virtual void SetId(string u, string a)
	{
		user = u;
		address = a;
	}

	public virtual void OnClick()
	{
		if (isClickable && audioSrc != null)
		{
			audioSrc.Play();
		}
	}

	public virtual void RefreshTheme(Theme t)
	{
		colorActive = t.baseColor;
	}

	public void Hide()
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.alpha = 0f;
	}

	public void FadeIn(float delay)
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(1f, 0.2f).SetDelay(delay);
	}
}
