/*
 * A theatre card with an icon, an upper-cased title, a theme-coloured circle and a full or empty
 * state, shown and hidden with a short flicker or hidden at once.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using DG.Tweening;

public class TheaterCard : MonoBehaviour
{
    public CanvasGroup grp;
    public Image icon;
    public Text title;
    public Image circle;
    public CanvasFader full; 
    public CanvasFader empty;

    void Start()
    {
        
    }

    public void SetIcon(Sprite i)
    {
        icon.sprite = i;
    }

    public void SetTitle(string t)
    {
        title.text = t.ToUpper();
    }

    public void Show(float delay = 0.0f)
    {
        grp.DOKill();
        // Three 0.05 s yoyo loops end on the target, so alpha flickers to 1, back, then to 1 over
        // 0.15 s; input is enabled at once, not after the fade.
        grp.DOFade(1, 0.05f).SetLoops(3, LoopType.Yoyo).SetDelay(delay);
        grp.interactable = true;
        grp.blocksRaycasts = true;
    }

    public void Hide()
    {
        grp.DOKill();
        grp.DOFade(0, 0.05f).SetLoops(3, LoopType.Yoyo);
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void QuickHide()
    {
        grp.DOKill();
        grp.alpha = 0;
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void RefreshTheme(Theme t)
    {
        circle.color = t.altColor;
    }

    public void Empty()
    {
        full.Hide();
        empty.FadeIn(0);
    }

    public void Full()
    {
        empty.Hide();
        full.FadeIn(0);
    }
}
