/*
 * Shows a floating label placed by anchored position, with its text set through a TextFitter; it
 * starts invisible and fades in or out over 0.2 s without ever taking input.
 */
using RestSharp;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HoverLabel : MonoBehaviour
{
    public CanvasGroup grp;
    public TextFitter txtFitter;

    private void Start()
    {
        grp.alpha = 0.0f;
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void SetLabel(string label)
    {
        txtFitter.SetText(label);
    }

    public void SetPosition(Vector2 pos)
    {
        GetComponent<RectTransform>().anchoredPosition = pos;
    }

    public void FadeIn()
    {
        grp.DOKill();
        grp.DOFade(1.0f, 0.2f);
    }

    public void FadeOut()
    {
        grp.DOKill();
        grp.DOFade(0.0f, 0.2f);
    }
}
