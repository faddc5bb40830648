/*
 * Shows and hides a group of NavBtn buttons with a growing line and a canvas fade, and clears
 * focus on every button when hidden; a button's subnav is itself a Nav, which starts hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Nav : MonoBehaviour
{
    public bool isSubnav;
    public List<NavBtn> btns;
    public CanvasGroup grp;
    public Transform line;
    public AudioSource audioSrc;
    public bool visibleOnStart;

    void Start()
    {
        if(isSubnav) Hide();

        if(audioSrc == null)
        {
            audioSrc = GetComponent<AudioSource>();
        }

        if(visibleOnStart)
        {
            grp.alpha = 1;
        }
    }

    public void RemoveFocus()
    {
        foreach (NavBtn btn in btns)
        {
            btn.RemoveFocus();
        }
    }

    #region Transitions
    public void Show()
    {
        // The line is reset to zero height first so it always grows from nothing, and the group
        // fades in only after the 0.2 s line animation.
        line.localScale = new Vector3(1,0,1);
        line.DOKill();
        line.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutQuad);

        grp.DOKill();
        grp.DOFade(1.0f, 0.2f).SetDelay(0.2f);
        grp.interactable = true;
        grp.blocksRaycasts = true;

        audioSrc.Play();
    }

    public void Hide()
    {
        line.DOKill();
        line.DOScale(new Vector3(1, 0, 1), 0.2f).SetEase(Ease.InOutQuad);

        grp.DOKill();
        grp.DOFade(0, 0.2f);
        grp.interactable = false;
        grp.blocksRaycasts = false;

        // Each button's RemoveFocus hides its own subnav, so hiding cascades down nested navs.
        RemoveFocus();
    }
    #endregion
}
