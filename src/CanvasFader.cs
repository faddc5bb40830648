using UnityEngine;
using DG.Tweening;

/// <summary>
/// Fades its CanvasGroup; hidden, it takes no input (unless overrideInteractivity). Lock holds input
/// off until Unlock or the next fade in.
/// </summary>
public class CanvasFader : MonoBehaviour
{
	public bool overrideInteractivity;

	private CanvasGroup grp;
	private bool isVisible;
	private Tween pendingInput;

	private CanvasGroup Grp
	{
		get
		{
			if (grp == null)
			{
				grp = GetComponent<CanvasGroup>();
				isVisible = grp.alpha > 0f;
			}
			return grp;
		}
	}

	public void FadeIn(float delay = 0f, float duration = 0.3f)
	{
		Fade(1f, delay, duration, false);
	}

	public void FadeOut(float delay = 0f)
	{
		Fade(0f, delay, 0.3f, false);
	}

	public void FadeTo(float alpha, float delay)
	{
		Fade(alpha, delay, 0.3f, false);
	}

	public void GlitchIn(float delay = 0f)
	{
		Fade(1f, delay, 0.05f, true);
	}

	public void GlitchOut(float delay = 0f)
	{
		Fade(0f, delay, 0.05f, true);
	}

	public void Show()
	{
		Fade(1f, 0f, 0f, false);
	}

	public void Hide()
	{
		Fade(0f, 0f, 0f, false);
	}

	public void Lock()
	{
		KillPendingInput();
		Grp.interactable = false;
		Grp.blocksRaycasts = false;
	}

	/// <summary>
	/// Gives input back only while the group is shown (a pending delayed fade in gives it later).
	/// </summary>
	public void Unlock()
	{
		CanvasGroup g = Grp;
		if (isVisible && pendingInput == null)
		{
			g.interactable = true;
			g.blocksRaycasts = true;
		}
	}

	// A glitch is three 0.05 s yoyo steps (on, off, on) ending at alpha.
	private void Fade(float alpha, float delay, float duration, bool glitch)
	{
		CanvasGroup g = Grp;
		isVisible = alpha > 0f;
		g.DOKill();
		KillPendingInput();

		if (glitch)
		{
			g.DOFade(alpha, duration).SetLoops(3, LoopType.Yoyo).SetDelay(delay);
		}
		else if (delay <= 0f && duration <= 0f)
		{
			g.alpha = alpha;
		}
		else
		{
			g.DOFade(alpha, duration).SetDelay(delay);
		}

		if (isVisible && delay > 0f)
		{
			pendingInput = DOVirtual.DelayedCall(delay, ApplyInput);
		}
		else
		{
			ApplyInput();
		}
	}

	private void ApplyInput()
	{
		pendingInput = null;
		if (this == null || overrideInteractivity)
			return;
		Grp.interactable = isVisible;
		Grp.blocksRaycasts = isVisible;
	}

	private void KillPendingInput()
	{
		if (pendingInput != null)
		{
			pendingInput.Kill();
			pendingInput = null;
		}
	}
}
