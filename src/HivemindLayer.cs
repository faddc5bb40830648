/*
 * A UI entry for one hivemind layer that shows an upper-case title and a progress ring and
 * switches between locked and unlocked and between on and off. Start applies the inspector's
 * isLocked and isOn values. A click loads this layer into the hivemind view, or resets the globe
 * if the layer is already on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LT;
using SimpleJSON;

public class HivemindLayer : MonoBehaviour
{

	[Header("Settings")]
	public string title;
	public float progress;
	public bool isOn;
	public bool isLocked;
	public bool isEncrypted;
	public JSONNode nodes;

    [Header("Components")]
	public Text layerTitle;
	public Text layerStatus;
	public Image progressCircle;
	public GameObject number;
	public GameObject lockIcon;
	public CanvasGroup grp;
	public CanvasGroup background;

	void Start()
	{
		layerTitle.text = title.ToUpper();
		progressCircle.fillAmount = progress;
 		if (isLocked) {
			 Lock();
		 }
		 else {
			 Unlock();
		 }
		 if (isOn) {
			 Activate();
		 }
		 else {
			 Deactivate();
		 }
	}

	// THEME ---------------------------

	public void RefreshTheme(Theme t)
	{
		progressCircle.color = t.baseColor;
	}

	// ACTIONS ---------------------------

	public void Activate()
	{
		isOn = true;
		// Killing the previous fade first keeps an unfinished Deactivate fade from fighting this
		// one.
		DOTween.Kill(background, false);
        background.DOFade(1, 0.2f);
	}

	public void Deactivate()
	{
		isOn = false;
		DOTween.Kill(background, false);
        background.DOFade(0, 0.2f);
	}

	public void SetTitle(string t)
	{
		title = t;
		layerTitle.text = title.ToUpper();
	}

	public void SetStatus(string s)
	{
		// The status is wrapped in brackets, so "scanning" becomes "[ SCANNING ]".
		layerStatus.text = "[ " + s.ToUpper() + " ]";
	}

	// STATUS ---------------------------

	public void Lock()
	{
		isLocked = true;
		number.SetActive(false);
		lockIcon.SetActive(true);
		// A locked layer is dimmed to 0.4, ignores clicks and raycasts, and shows the lock icon in
		// place of the number.
		grp.alpha = 0.4f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	public void Unlock()
	{
		isLocked = false;
		number.SetActive(true);
		lockIcon.SetActive(false);
		grp.alpha = 1;
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	// INTERACTIONS ---------------------------

	public void OnMouseOver()
	{
		DOTween.Kill(grp, false);
		grp.DOFade(0.6f, 0.2f);
	}

	public void OnMouseLeave()
	{
		DOTween.Kill(grp, false);
		grp.DOFade(1, 0.2f);
	}

	public void OnClick()
	{
		// isOn alone picks the action, and Activate and Deactivate keep it in step with the
		// background fade.
		if (!isOn) {
            ARController.GetInstance().hivemindView.LoadLayer(this);
        }
		else {
			ARController.GetInstance().hivemindView.ResetGlobe();
		}
	}

	// ENCRYPTION ---------------------------

	public void ActivateEncryption()
	{
		isEncrypted = true;
	}

	public void DeactivateEncryption()
	{
		isEncrypted = false;
	}

}
