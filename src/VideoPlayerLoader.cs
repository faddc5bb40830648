/*
 * Shows a loading overlay whose progress image spins every frame; it blinks the group in, playing
 * a sound after an optional delay, and blinks it out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VideoPlayerLoader : MonoBehaviour
{
	public Image progress;
	public CanvasGroup grp;
	public RawImage focus;

	public AudioSource audioSrc;

	// Use this for initialization
	void Start () 
	{
		grp.alpha = 0;
	}

	public void FadeIn(float delay = 0)
	{
		grp.DOKill();
		// With three yoyo loops the alpha goes from 0 to 1, back to 0, then to 1 again, so the
		// overlay flickers before staying visible; FadeOut mirrors this and ends at 0.
		grp.DOFade(1, 0.05f).SetLoops(3, LoopType.Yoyo).SetDelay(delay);

		StartCoroutine(DelayedAudio(delay));
	}

	void Update()
	{
		// The image turns one degree clockwise per frame, so the spin speed follows the frame
		// rate.
		progress.rectTransform.Rotate(0, 0, -1);
	}

	public IEnumerator DelayedAudio(float delay)
	{
		// FadeOut does not stop this coroutine, so the sound still plays if the overlay fades out
		// before the delay ends.
		yield return new WaitForSeconds(delay);

		audioSrc.Play();
	}

	public void FadeOut()
	{
		grp.DOKill();
		grp.DOFade(0, 0.05f).SetLoops(3, LoopType.Yoyo);
	}

	public void RefreshTheme(Theme t)
	{
		focus.color = t.baseColor;
	}
}
