using UnityEngine;
using DG.Tweening;

/// <summary>
/// Dialog box on the CanvasGroup of its object: hidden at start, AnimIn pops it in (fade and
/// scale), AnimOut pops it out. Hidden, it takes no input.
/// </summary>
public class DynamicBox : MonoBehaviour
{
	public float animSpeed = 0.3f;
	public float hiddenScale = 0.9f;

	protected bool isVisible;
	private Vector3 baseScale;
	private bool hasBase;

	public virtual void Start()
	{
		// A box asked to show before its Start stays shown.
		if (!isVisible)
		{
			Init();
			CanvasGroup grp = GetComponent<CanvasGroup>();
			grp.alpha = 0f;
			grp.interactable = false;
			grp.blocksRaycasts = false;
		}
	}

	public virtual void AnimIn()
	{
		Init();
		isVisible = true;
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(1f, animSpeed);
		grp.interactable = true;
		grp.blocksRaycasts = true;
		transform.DOKill();
		transform.localScale = baseScale * hiddenScale;
		transform.DOScale(baseScale, animSpeed).SetEase(Ease.OutBack);
	}

	public virtual void AnimOut()
	{
		Init();
		isVisible = false;
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(0f, animSpeed);
		grp.interactable = false;
		grp.blocksRaycasts = false;
		transform.DOKill();
		transform.DOScale(baseScale * hiddenScale, animSpeed).SetEase(Ease.InBack);
	}

	private void Init()
	{
		if (!hasBase)
		{
			baseScale = transform.localScale;
			hasBase = true;
		}
	}
}
