/*
 * Drives an on-screen crosshair: it shows its own anchored position as text, runs a two-second
 * analysis fill, and once that fill completes lets a click launch the view's signal scan.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MouseTracker : MonoBehaviour
{
	public CanvasGroup grp;
	public Text coord;
	public Image progress;

	public Flash analyse;
	public HivemindView view;
	public CanvasGroup signal;

	public bool isReady;
	public bool isLocked;

	public AudioSource audioSrc;

	void Start()
	{
		progress.fillAmount = 0;
	}

	void Update()
	{
		Vector2 pos = GetComponent<RectTransform>().anchoredPosition;

		// Coordinates are floored, not rounded: a position of (12.7, -3.2) shows as [12,-4].
		coord.text = "[" + Mathf.Floor(pos.x).ToString() + "," + Mathf.Floor(pos.y).ToString() + "]";
	}

	/// <summary>
	/// While locked the requested position is ignored; the returned value is the position actually
	/// held.
	/// </summary>
	public Vector2 SetPosition(Vector2 pos)
	{
		if(!isLocked)
			GetComponent<RectTransform>().anchoredPosition = pos;

		return GetComponent<RectTransform>().anchoredPosition;
	}

	public void Show()
	{
		grp.alpha = 1;
	}

	public void Hide()
	{
		grp.alpha = 0;
		signal.alpha = 0;

		isReady = false;
	}

	public void StartAnalyse()
	{
		// DOKill stops an earlier fill without firing its OnComplete, so a restart never reports a
		// stale completion.
		progress.DOKill();
		progress.fillAmount = 0;

		progress.DOFillAmount(1, 2).SetEase(Ease.InOutQuad).OnComplete(OnAnslyseComplete);

		analyse.StartFlash();

		audioSrc.Play();
	}

	public void OnAnslyseComplete()
	{
		analyse.StopFlash(true);
		view.LockSignal();

		signal.DOKill();
		// Three yoyo loops take the alpha to 1, back, then to 1 again, giving a short blink.
		progress.DOFade(1, 0.05f).SetLoops(3, LoopType.Yoyo);

		isReady = true;
	}

	public void StopAnalyse()
	{
		progress.DOKill();
		progress.fillAmount = 0;

		analyse.StopFlash(true);

		signal.alpha = 0;
		view.signalScanner.SetState("pending");

		isReady = false;
	}

	public void RefreshTheme(Theme t)
	{
		progress.color = t.baseColor;
	}

	public void LaunchSignalScan()
	{
		view.signalScanner.SetProximity(view.analysingNode.triangle.transform.position, view.globeLayer.activeZone.endpoint.triangle.transform.position);
		view.signalScanner.Launch();

		// Nothing in this class clears isLocked, so once a scan starts, SetPosition and OnClick
		// stay inert until other code resets it.
		isLocked = true;
	}

	public void OnClick()
	{
		if(isReady && !isLocked)
		{
			LaunchSignalScan();

			analyse.StopFlash(true);
			signal.alpha = 0;
			isReady = false;
		}
	}
}
