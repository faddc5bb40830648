/*
 * Pop-up menu. Show fades it in, grows the shadow, then grows each option in turn with a staggered
 * delay and plays a sound. Hide shrinks everything at once. Each option must carry a CanvasGroup,
 * through which it can be greyed out and blocked.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class XKeyscoreOptionBox : MonoBehaviour
{
    public CanvasFader fader;
    public Transform shadow;
    public List<Transform> options;

    public AudioSource audioSrc;

    public void Show()
    {
        fader.FadeIn();

        // Tweens are killed before scaling from zero, so a Show during a running Hide starts
        // clean.
        DOTween.Kill(shadow, false);
        shadow.localScale = Vector3.zero;
        shadow.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutQuad);

        // Option i starts after 0.1 * (i + 1) seconds, so three options start at 0.1, 0.2 and 0.3.
        float delay = 0.1f;

        for(int i = 0; i < options.Count; i++)
        {
            DOTween.Kill(options[i], false);
            options[i].localScale = Vector3.zero;
            options[i].DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(delay);

            delay += 0.1f;
        }

        audioSrc.Play();
    }

    public void Hide()
    {
        fader.FadeOut();

        DOTween.Kill(shadow, false);
        shadow.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InQuad);

        foreach(Transform tr in options)
        {
            DOTween.Kill(tr, false);
            tr.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack);
        }
    }

    public void DisableOption(int i)
    {
        // Indices at or past the option count are ignored.
        if (i < options.Count)
        {
            var cGrp = options[i].GetComponent<CanvasGroup>();
            // Alpha 0.2 with no interaction or raycasts leaves the option visible but unclickable.
            cGrp.alpha = 0.2f;
            cGrp.interactable = false;
            cGrp.blocksRaycasts = false;
        }
    }

    public void EnableOption(int i)
    {
        if (i < options.Count)
        {
            var cGrp = options[i].GetComponent<CanvasGroup>();
            cGrp.alpha = 1;
            cGrp.interactable = true;
            cGrp.blocksRaycasts = true;
        }
    }

    public void EnableAllOptions()
    {
        foreach (Transform trans in options)
        {
            var cGrp = trans.GetComponent<CanvasGroup>();
            cGrp.alpha = 1;
            cGrp.interactable = true;
            cGrp.blocksRaycasts = true;
        }
    }
}
