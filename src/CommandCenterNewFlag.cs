using DG.Tweening;
using UnityEngine;

/// <summary>
/// The "new" flag of a case-file row or tab, on the CanvasGroup of its object.
/// </summary>
public class CommandCenterNewFlag : MonoBehaviour
{
	public bool isActive;

	void Start()
	{
		if (!isActive)
		{
			GetComponent<CanvasGroup>().alpha = 0f;
		}
	}

	public void Activate()
	{
		isActive = true;
		Fade(1f);
	}

	public void Deactivate()
	{
		isActive = false;
		Fade(0f);
	}

	private void Fade(float alpha)
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(alpha, 0.2f);
	}
}
