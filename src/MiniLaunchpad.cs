/*
 * Shows a panel that starts hidden and fades in or out over 0.5 s, taking input only while shown;
 * input switches at once rather than when the fade ends.
 */
using RestSharp;
using DG.Tweening;
using UnityEngine;

public class MiniLaunchpad : MonoBehaviour
{
    public CanvasGroup grp;

    private void Start()
    {
        grp.alpha = 0.0f;
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void FadeIn()
    {
        grp.DOKill();
        grp.DOFade(1.0f, 0.5f);
        grp.interactable = true;
        grp.blocksRaycasts = true;
    }

    public void FadeOut()
    {
        grp.DOKill();
        grp.DOFade(0.0f, 0.5f);
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }
}
