/*
 * A tab panel whose visibility is driven by a CanvasGroup: Show and Hide stop any running fade,
 * tween the alpha over 0.2 s, toggle input, and keep the tab's filter button in the same state.
 */
using DG.Tweening;
using UnityEngine;

public class CanvasTab : MonoBehaviour
{
    public FilterBtn filterBtn;
    public CanvasGroup grp;
    public bool isVisible;
    public AudioSource audioSrc;

	public void Show(float delay = 0)
    {
        DOTween.Kill(grp, false);
        grp.DOFade(1f, 0.2f).SetDelay(delay);
        isVisible = true;
        grp.interactable = true;
        grp.blocksRaycasts = true;
        filterBtn.Activate();
        // The sound is optional and plays only on Show.
        if (audioSrc != null)
        {
            audioSrc.Play();
        }
    }

    public void Hide()
    {
        DOTween.Kill(grp, false);
        grp.DOFade(0f, 0.2f);
        isVisible = false;
        grp.interactable = false;
        grp.blocksRaycasts = false;
        filterBtn.Deactivate();
    }
}
