/*
 * Drives the attack setup panel. A central gauge scales in and out, two side gauges brighten from
 * dim, a start button blinks in or out, and a fill bar animates the loading phase, each with its
 * own sound. The flags lgActive, rgActive and isLoaderActive make each activation fire only on a
 * change from off to on, so repeated calls replay no tween or sound. ResetLoader restores the
 * welcome text and turns off the right gauge and the button, but leaves the left gauge as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ConfigLoader : MonoBehaviour
{
    public Transform gage;
    public CanvasGroup grp;
    public CanvasGroup leftGage;
    public CanvasGroup rightGage;
    public CanvasGroup btn;
    public CanvasGroup message;
    public Text messageTxt;
    public AutoRotate focus;
    public Image loading;
    public RawImage leftImg;
    public RawImage rightImg;
    public bool isLoaderActive = false;

    public AudioSource audioSrc;
    public AudioClip audioLoading;
    public AudioClip audioBtn;
    public AudioClip audioStep;

    /// <summary>
    /// Track whether each side gauge is lit, so repeated Activate calls don't restart the fade or
    /// sound.
    /// </summary>
    private bool rgActive = false;
    private bool lgActive = false;

    private string defaultMessage = "<b>WELCOME</b>\nPlease provide a <b>Target URL</b> and a <b>Target Username</b> to initialize your attack.";
    private Vector3 normalScale = new Vector3(1, 1, 1);
    private Vector3 hiddenScale = new Vector3(0, 0, 0);

    void Start()
    {
        RefreshTheme(GameController.GetInstance().theme);
        // The panel starts with the gauge at zero scale, the button invisible and not clickable,
        // and the message transparent until FadeIn.
        gage.localScale = hiddenScale;
        btn.alpha = 0;
        btn.interactable = false;
        btn.blocksRaycasts = false;
        message.alpha = 0;
        messageTxt.text = defaultMessage;
    }
    public void FadeIn(float delay = 0)
    {
        // The group appears at once; only the gauge and the message animate in.
        grp.alpha = 1;
        grp.interactable = true;
        grp.blocksRaycasts = true;
        DOTween.Kill(gage, false);
        // The gauge pops in 0.6 s after the given delay, and OutBack overshoots slightly before it
        // settles.
        gage.DOScale(normalScale, 0.4f).SetEase(Ease.OutBack).SetDelay(delay + 0.6f);

        DOTween.Kill(message, false);
        // Three 0.05 s yoyo loops go 0 to 1, back to 0, then to 1 again, so the message flickers
        // and ends visible, starting 1 s after the delay.
        message.DOFade(1, 0.05f).SetDelay(delay + 1f).SetLoops(3, LoopType.Yoyo);
    }
    public void FadeOut()
    {
        DOTween.Kill(grp, false);
        grp.DOFade(0, 0.2f);
        // Input is cut off at once, even though the fade takes 0.2 s.
        grp.interactable = false;
        grp.blocksRaycasts = false;

        DOTween.Kill(gage, false);
        gage.DOScale(hiddenScale, 0.2f).SetEase(Ease.InBack);
    }
    public void ActivateLeftGage()
    {
        if (!lgActive)
        {
            lgActive = true;
            DOTween.Kill(leftGage, false);
            leftGage.DOFade(1, 0.2f);

            audioSrc.clip = audioStep;
            audioSrc.Play();
        }
    }
    public void DeactivateLeftGage()
    {
        lgActive = false;
        DOTween.Kill(leftGage, false);
        // Dims to 0.2 alpha rather than hiding, so the gauge stays faintly visible.
        leftGage.DOFade(0.2f, 0.2f);
    }
    public void ActivateRightGage()
    {
        if (!rgActive)
        {
            rgActive = true;
            DOTween.Kill(rightGage, false);
            rightGage.DOFade(1, 0.2f);

            audioSrc.clip = audioStep;
            audioSrc.Play();
        }
            
    }
    public void DeactivateRightGage()
    {
        rgActive = false;
        DOTween.Kill(rightGage, false);
        rightGage.DOFade(0.2f, 0.2f);
    }
    public void ActivateBtn()
    {
        if(!isLoaderActive)
        {
            isLoaderActive = true;
            DOTween.Kill(btn, false);
            // Five yoyo loops is an odd count, so the blink ends at alpha 1; the matching fade in
            // DeactivateBtn likewise ends at 0.
            btn.DOFade(1, 0.05f).SetLoops(5, LoopType.Yoyo);
            btn.interactable = true;
            btn.blocksRaycasts = true;
            focus.StartRotation();

            DOTween.Kill(message, false);
            message.DOFade(0, 0.2f);

            audioSrc.clip = audioBtn;
            audioSrc.Play();
        }        
    }
    public void DeactivateBtn()
    {
        if(isLoaderActive)
        {
            isLoaderActive = false;
            DOTween.Kill(btn, false);
            btn.DOFade(0, 0.05f).SetLoops(5, LoopType.Yoyo);
            btn.interactable = false;
            btn.blocksRaycasts = false;
            focus.StopRotation();

            DOTween.Kill(message, false);
            // The welcome message comes back 0.2 s later, after the button's blink-out.
            message.DOFade(1, 0.2f).SetDelay(0.2f);
        }        
    }
    public void Loading(TweenCallback cb = null)
    {
        // Restarting from an empty bar makes every call run the full 2 s fill. Because the earlier
        // tween is killed without completing, its callback never runs.
        loading.fillAmount = 0;
        DOTween.Kill(loading, false);
        loading.DOFillAmount(1, 2).SetEase(Ease.InOutQuad).OnComplete(cb);
        Debug.Log("is loading");

        audioSrc.clip = audioLoading;
        audioSrc.Play();
    }
    public void ResetLoader()
    {
        messageTxt.text = defaultMessage;
        
        // Only the right gauge and the button are reset here; the left gauge keeps its state.
        DeactivateRightGage();
        DeactivateBtn();
    }

    public void RefreshTheme(Theme t)
    {
        loading.color = t.baseColor;
        leftImg.color = t.baseColor;
        rightImg.color = t.baseColor;
    }
}
