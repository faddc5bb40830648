/*
 * Slider panel that rotates the hivemind globe and shows the slider value in degrees; it starts
 * hidden and flickers in or out with short yoyo fades.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Hypertext;

public class GlobeNav : MonoBehaviour
{
	public CanvasGroup grp;
    public Text navValue;
    public Slider navSlider;

    public HivemindGlobe globe;

	// Use this for initialization
	void Start ()
	{
        grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	public void FadeIn(float delay=0f)
    {
        DOTween.Kill(grp);
        // The delay postpones only the fade; interaction is enabled immediately.
        grp.DOFade(1f, 0.05f).SetDelay(delay).SetLoops(3, LoopType.Yoyo);
        grp.interactable = true;
        grp.blocksRaycasts = true;
    }

    public void FadeOut()
    {
        DOTween.Kill(grp);
        grp.DOFade(0f, 0.05f).SetLoops(3, LoopType.Yoyo);
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }
    
    public void OnValueChange()
    {
        globe.SetRotation(navSlider.value);
        // E.g. a slider value of 90 shows "90°".
        navValue.text = navSlider.value.ToString() + "°";
    }
}
