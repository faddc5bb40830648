/*
 * Shows or hides one sidebar tab panel and keeps its tab button's selected state in step. Tabs
 * with visibleOnStart fade in at Start; the others start hidden and can't be clicked.
 */
using UnityEngine;
using DG.Tweening;

public class HivemindSidebarTab : MonoBehaviour
{
    public CanvasGroup grp;
    public TabBtn btn;
    public bool visibleOnStart = false;

    private void Start()
    {
        if(visibleOnStart)
        {
            FadeIn();
        }else
        {
            grp.alpha = 0;
            grp.interactable = false;
            grp.blocksRaycasts = false;
        }
    }
    public void FadeIn(float delay = 0)
    {
        DOTween.Kill(grp, false);
        // The tab accepts input at once, while its alpha fades in over 0.5 s after the delay.
        grp.DOFade(1f, 0.5f).SetDelay(delay);
        grp.interactable = true;
        grp.blocksRaycasts = true;
        btn.Select();
    }
    public void FadeOut()
    {
        DOTween.Kill(grp, false);
        grp.DOFade(0f, 0.2f);
        grp.interactable = false;
        grp.blocksRaycasts = false;
        btn.Unselect();
    }
}
