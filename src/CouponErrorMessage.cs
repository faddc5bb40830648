/*
 * An error banner for coupon redemption that starts hidden and blinks in or out by tweening its
 * alpha; the text and icon take the theme's error colour.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CouponErrorMessage : MonoBehaviour {

    public CanvasGroup grp;
    public Image icon;
    public Text message;

    // Use this for initialization
    void Start () {
        grp.alpha = 0f;
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void ShowError (string m) {
        message.text = m;
        FadeIn ();
    }

    /// <summary>
    /// Three 0.05 s yoyo loops go 0 to 1, 1 to 0, 0 to 1, so it ends visible. FadeOut ends at 0 the
    /// same way. Only the alpha changes; input stays off.
    /// </summary>
    public void FadeIn () {

        DOTween.Kill (grp, false);
        grp.DOFade (1f, 0.05f).SetLoops (3, LoopType.Yoyo);

    }

    public void FadeOut () {
        DOTween.Kill (grp, false);
        grp.DOFade (0f, 0.05f).SetLoops (3, LoopType.Yoyo);

    }

    public void RefreshTheme (Theme t) {
        message.color = t.errorColor;
        icon.color = t.errorColor;
    }
}
