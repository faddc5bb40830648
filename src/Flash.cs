using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Blinks the Graphic of its object (its CanvasGroup when it has none). speed is the time of
/// one fade, on to off.
/// </summary>
public class Flash : MonoBehaviour
{
	public float speed = 0.3f;

	public void StartFlash()
	{
		Graphic g = GetComponent<Graphic>();
		if (g != null)
		{
			g.DOKill();
			SetAlpha(g, 1f);
			g.DOFade(0f, speed).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
		}
		else
		{
			CanvasGroup grp = GetComponent<CanvasGroup>();
			grp.DOKill();
			grp.alpha = 1f;
			grp.DOFade(0f, speed).SetEase(Ease.InOutQuad).SetLoops(-1, LoopType.Yoyo);
		}
	}

	/// <summary>
	/// Stops blinking and stays shown when visible is true, hidden otherwise.
	/// </summary>
	public void StopFlash(bool visible = false)
	{
		float a = visible ? 1f : 0f;
		Graphic g = GetComponent<Graphic>();
		if (g != null)
		{
			g.DOKill();
			SetAlpha(g, a);
		}
		else
		{
			CanvasGroup grp = GetComponent<CanvasGroup>();
			grp.DOKill();
			grp.alpha = a;
		}
	}

	private void SetAlpha(Graphic g, float a)
	{
		Color c = g.color;
		c.a = a;
		g.color = c;
	}
}
