/*
 * Flips an info box between two canvas groups, basic and pattern, on a repeating timer. Start
 * shows basic. Each ToggleBox call swaps the visible group, sets the toggle icon, plays a sound
 * and restarts the loader. isBasic records which group is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AssetInfoBox : MonoBehaviour
{
    public CanvasGroup basic;
    public CanvasGroup pattern;
    public AudioSource audioSrc;
    public RawImage toggleImage;

    public Texture2D iconProfile;
    public Texture2D iconPattern;

    public Image loader;

    public bool isBasic = true;

    void Start()
    {
        ShowBasic();
    }
    public void ToggleBox()
    {       
        if(isBasic)
        {
            HideBasic();
            ShowPattern();
        }
        else
        {
            ShowBasic();
            HidePattern();
        }

        StartLoader();
        audioSrc.Play();
    }

    public void StartLoader()
    {
        DOTween.Kill(loader);
        loader.fillAmount = 0;
        // OnComplete calls ToggleBox again, so the boxes keep swapping every 15 seconds; the Kill
        // above stops a manual toggle from leaving an earlier fill running.
        loader.DOFillAmount(1, 15f).OnComplete(ToggleBox);
    }

    public void ShowBasic()
    {
        isBasic = true;

        toggleImage.texture = iconPattern;

        DOTween.Kill(basic);
        // Three yoyo loops starting from alpha 0 give 0→1→0→1, a quick flicker that ends fully
        // visible.
        basic.DOFade(1, 0.05f).SetLoops(3, LoopType.Yoyo).ChangeStartValue(0.0f, -1);

        pattern.DOFade(0, 0.05f);
    }

    public void HideBasic()
    {        
        isBasic = false;
        basic.alpha = 0;          
    }

    public void ShowPattern()
    {
        toggleImage.texture = iconProfile;
        DOTween.Kill(pattern);
        pattern.DOFade(1, 0.05f).SetLoops(3, LoopType.Yoyo).ChangeStartValue(0.0f, -1);
        basic.DOFade(0, 0.05f);
    }

    public void HidePattern()
    {       
        pattern.alpha = 0;
    }
}
