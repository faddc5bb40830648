/*
 * Keeps a list of widget options so that at most one shows its content at a time, and fades this
 * object's CanvasGroup in or out. ToggleContent hides every other option and flips the chosen one
 * between shown and hidden. grp is only set in Start, so the fade methods rely on Start having run
 * first.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SatelliteOptionsManager : MonoBehaviour
{
    CanvasGroup grp;
    public List<SatelliteViewWidgetOption> options = new List<SatelliteViewWidgetOption>();

    // Start is called before the first frame update
    void Start()
    {
        grp = GetComponent<CanvasGroup>();
    }

    public void ToggleContent(SatelliteViewWidgetOption currentOption)
    {       
        foreach (SatelliteViewWidgetOption option in options)
        {
            if(option != currentOption)
            {
                option.HideContent();
            } else
            {
                // The equality test is always true in this branch, so the choice rests on
                // isContentVisible alone.
                if(option == currentOption && option.isContentVisible)
                {
                    option.HideContent();
                } else
                {
                    option.ShowContent();
                }
            }
        }
    }
    
    public void ShowOptions()
    {
        DOTween.Kill(grp);
        // Three yoyo loops of 0.2 s run forward, back and forward again, so the group blinks and
        // ends at the target alpha after 0.6 s.
        grp.DOFade(1f, 0.2f).SetLoops(3, LoopType.Yoyo);
    }

    public void HideOptions()
    {
        DOTween.Kill(grp);
        grp.DOFade(0f, 0.2f).SetLoops(3, LoopType.Yoyo);
    }
}
