/*
 * Runs a timed scan panel. Launch starts a fill tween lasting speed seconds and a coroutine that,
 * every half second, picks an arrow angle and gauge fill from the ranges SetProximity last chose.
 * Update eases toward those targets, fills both side panels with random hex lines, reveals two
 * gauges at random times, and drains a cooldown bar while processing and refills it while idle.
 * When the fill completes, OnProcessComplete exits and unlocks the view's active zone if
 * SetProximity saw zero distance, and otherwise stops with the error sound.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class HivemindSignalScanner : MonoBehaviour
{

    [Header("Seggings")]
    public float speed;
    public float buffer;
    public float recharge;
    public float ticker;
    public float showDirectionAfter;
    public float showProximityAfter;
    public bool processing;
    public bool buffering;
    private float timer;
    private float processingTime;
    private float fill;
    private float minDir;
    private float maxDir;
    private float minDist;
    private float maxDist;
    private bool gageAvisible;
    private bool gageBvisible;
    private float randomGageA;
    private float randomGageB;
    private bool endpointFound;
    private Vector3 rot = Vector3.zero;
    private Color colorSuccess = Color.white;
    private WaitForSeconds randomDataWait = new WaitForSeconds(0.5f);

    [Header("Components")]
    public CanvasGroup grp;
    public CanvasGroup inner;
    public Text leftProcess;
    public Text rightProcess;
    public RawImage icon;
    public Image progress;
    public Image cooldownProgress;
    public HivemindView view;
    public CanvasGroup report;
    public CanvasGroup data;
    public Image nearGage;
    public Text nearLabel;
    public Transform directionArrow;
    public CanvasGroup gageA;
    public CanvasGroup gageB;
    public RawImage arrowIcon;
    public RawImage hivemindIcon;
    public Text signalLabel;
    public Flash bufferWarning;
    public AudioSource audioSrc;
    public AudioSource altSrc;
    public AudioSource errorSrc;

    void Start()
    {
        grp.alpha = 0;
    }

    void Update()
    {
        bool tick = false;
        timer += Time.deltaTime;
        // tick fires at most once per frame, after more than ticker seconds have built up, and
        // paces the cooldown bar.
        if (timer > ticker) {
            timer = 0;
            tick = true;
        }
        if (processing) {
            processingTime += Time.deltaTime;
            string left = string.Empty;
            // Each panel gets eleven lines of 32 hex digits, rebuilt every frame while processing.
            for (int i = 0; i <= 10; i ++) {
                left += Guid.NewGuid().ToString("N") + "\n";
            }
            leftProcess.text = left;
            string right = string.Empty;
            for (int i = 0; i <= 10; i ++) {
                right += Guid.NewGuid().ToString("N") + "\n";
            }
            rightProcess.text = right;
            directionArrow.localEulerAngles = Vector3.Lerp(directionArrow.localEulerAngles, rot, Time.deltaTime);
            nearGage.fillAmount = Mathf.Lerp(nearGage.fillAmount, fill, Time.deltaTime);
            if (tick) {
				// Each tick removes ticker/buffer: with buffer 10 and ticker 0.5 that is 0.05, so
				// a full bar empties in 20 ticks. Image clamps fillAmount to 0..1, which lets it
				// land exactly on 0 for this check.
				cooldownProgress.fillAmount -= 1 / (buffer / ticker);
				if (cooldownProgress.fillAmount == 0) {
					// Running dry stops the scan and flashes the warning. buffering stays set
					// until the bar climbs past 0.2.
					Stop();
					bufferWarning.StartFlash();
					buffering = true;
				}
			}
            // Gauge B's reveal carries the result: success colours and the detected label when the
            // endpoint was found, and the error sound otherwise.
            if (processingTime >= randomGageB && !gageBvisible) {
                DOTween.Kill(gageB, false);
                gageB.DOFade(1, 0.05f).SetLoops(3, LoopType.Yoyo);
                gageBvisible = true;
                if (endpointFound) {
					icon.color = colorSuccess;
					progress.color = colorSuccess;
					SetState("detected");
					altSrc.Play();
				}
				else {
					errorSrc.Play();
				}
            }
            if (processingTime >= randomGageA && !gageAvisible) {
                DOTween.Kill(gageA, false);
                gageA.DOFade(1, 0.05f).SetLoops(3, LoopType.Yoyo);
                gageAvisible = true;
                if (endpointFound) {
					altSrc.Play();
				}
				else {
					errorSrc.Play();
				}
            }
        }
        else if (tick) {
			cooldownProgress.fillAmount += 1 / (recharge / ticker);
		}
		if (buffering && cooldownProgress.fillAmount > 0.2f) {
			buffering = false;
			bufferWarning.StopFlash(true);
		}
    }

    public void SetProximity(Vector3 signal, Vector3 target)
    {
        // Only X and Y are compared here, picking one of four arrow angle ranges by the target's
        // quadrant around the signal.
        if (signal.y < target.y) {
            if (signal.x < target.x) {
                minDir = 350;
                maxDir = 280;
            }
            else {
                minDir = 10;
                maxDir = 80;
            }
        }
        else {
            if (signal.x < target.x) {
                minDir = 190;
                maxDir = 260;
            }
            else {
                minDir = 100;
                maxDir = 170;
            }
        }
        float dist = Vector3.Distance(signal, target);
        // Bands by distance: over 2.5 is FAR with a gauge of 0 to 0.3, over 0.5 is MID with 0.3 to
        // 0.6, and anything else is NEAR with 0.6 to 1. A distance of 1.2 gives MID.
        if (dist > 2.5f) {
			minDist = 0;
			maxDist = 0.3f;
            nearLabel.text = "FAR";
		}
		else if (dist > 0.5f) {
			minDist = 0.3f;
			maxDist = 0.6f;
            nearLabel.text = "MID";
		}
		else {
			minDist = 0.6f;
			maxDist = 1f;
            nearLabel.text = "NEAR";
		}
        // Only an exact zero distance counts as found. It overrides the NEAR band with a full
        // gauge and sets the flag that OnProcessComplete tests.
        if (dist == 0) {
			endpointFound = true;
			minDist = 1f;
			maxDist = 1f;
			nearLabel.text = "FOUND";
			nearLabel.color = colorSuccess;
			nearGage.color = colorSuccess;
			arrowIcon.gameObject.SetActive(false);
			hivemindIcon.gameObject.SetActive(true);
			hivemindIcon.color = colorSuccess;
		}
		else {
			endpointFound = false;
			nearLabel.color = Color.white;
			nearGage.color = Color.white;
			arrowIcon.gameObject.SetActive(true);
			hivemindIcon.gameObject.SetActive(false);
		}
    }

    public void FadeIn()
	{
        SetState("pending");
		leftProcess.text = string.Empty;
		rightProcess.text = string.Empty;
		gageA.alpha = 0;
		gageB.alpha = 0;
		icon.color = Color.white;
		progress.color = Color.white;
		DOTween.Kill(grp, false);
		grp.DOFade(1, 0.3f);
		grp.interactable = true;
		grp.blocksRaycasts = true;
		inner.alpha = 0;
        DOTween.Kill(inner, false);
		// Three yoyo loops blink inner and end on the target value, so it finishes fully visible.
		inner.DOFade(1, 0.05f).SetLoops(3, LoopType.Yoyo).SetDelay(0.3f);
	}

	public void FadeOut()
	{
		DOTween.Kill(grp, false);
        grp.DOFade(0, 0.2f).SetDelay(0.2f);
		grp.interactable = false;
		grp.blocksRaycasts = false;
        DOTween.Kill(inner, false);
		inner.DOFade(0, 0.05f).SetLoops(3, LoopType.Yoyo);
	}

    public void Launch()
    {
        icon.color = Color.white;
		progress.color = Color.white;
		gageA.alpha = 0;
		gageB.alpha = 0;
        gageAvisible = false;
        gageBvisible = false;
		// B appears between showProximityAfter and showDirectionAfter seconds, and A between
		// showDirectionAfter and speed. With settings in that ascending order, B shows first and
		// both come before the fill completes.
		randomGageA = UnityEngine.Random.Range(showDirectionAfter, speed);
		randomGageB = UnityEngine.Random.Range(showProximityAfter, showDirectionAfter);
        processing = true;
        progress.fillAmount = 0;
        DOTween.Kill(progress, false);
        // Stop kills this tween without completing it, so a halted scan never reaches
        // OnProcessComplete.
        progress.DOFillAmount(1, speed).OnComplete(OnProcessComplete);
        StartCoroutine(RandomData());
        view.globeNav.FadeOut();
        SetState("running");
        audioSrc.Play();
    }

    public IEnumerator RandomData()
    {
        while (processing) {
            // The first new targets arrive half a second after Launch. Until then the arrow and
            // gauge ease toward the previous run's values.
            yield return randomDataWait;
            rot.z = UnityEngine.Random.Range(minDir, maxDir);
            fill = UnityEngine.Random.Range(minDist, maxDist);
        }
    }

    public void OnProcessComplete()
    {
        if (endpointFound) {
			Exit();
			view.UnlockZone(view.globeLayer.activeZone);
		}
		else {
			Stop();
			errorSrc.Play();
		}
        // This runs after both branches, so a success that showed ENDPOINT DETECTED ends showing
        // PENDING.
        SetState("pending");
    }

    public void Stop()
	{
        processingTime = 0;
        processing = false;
		leftProcess.text = string.Empty;
		rightProcess.text = string.Empty;
        DOTween.Kill(progress, false);
		view.signalLocked = false;
		view.scanning = true;
		view.mouseTracker.isLocked = false;
		view.globeNav.FadeIn();
	}

    public void Exit()
	{
		FadeOut();
		Stop();
	}

    public void SetState(string state)
    {
        // Any other state string leaves the label unchanged.
        switch (state) {
            case "pending":
                signalLabel.text = "PENDING SIGNAL LOCATION";
                break;
            case "running":
                signalLabel.text = "TRIANGULATION RUNNING";
                break;
            case "detected":
                signalLabel.text = "ENDPOINT DETECTED";
                break;
            case "ready":
                signalLabel.text = "SATELLITE READY";
                break;
        }
    }

    // THEME ---------------------------

	public void RefreshTheme(Theme t)
	{
        cooldownProgress.color = t.baseColor;
        colorSuccess = t.successColor;
		hivemindIcon.color = t.successColor;
	}

}
