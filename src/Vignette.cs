/*
 * A clickable mission tile with an icon, a tweened progress fill and a background that brightens
 * on hover. Assigning a chapter shows its theatre icon and the active progress, and a null chapter
 * hides the progress. Clicking calls OS.GetInstance().ShowMission().
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Vignette : MonoBehaviour
{
    public CanvasFader activeProgress;
    public Image progress;
    public Image icon;
    public MissionChapter chapter;
    public CanvasGroup bg;

    public virtual void SetChapter(MissionChapter c)
    {
        chapter = c;

        if (chapter != null)
        {
            SetIcon(chapter.theater.iconTexture);
            ShowMission();
        }
        else
        {
            HideMission();
        }
    }

    public void SetIcon(Sprite i)
    {
        icon.sprite = i;          
    }

    public void SetProgress(float p)
    {
        // Zero snaps the fill to empty without a tween, so a reset is instant; other values
        // animate over 0.5 s.
        if (p == 0)
        {
            progress.fillAmount = 0;
        }
        else
        {
            progress.DOKill();
            progress.DOFillAmount(p, 0.5f).SetEase(Ease.InOutQuad);
        }
    }

    public void ShowMission()
    {
        activeProgress.GlitchIn(0);
    }

    public void HideMission()
    {
        activeProgress.GlitchOut(0);
    }

    public void OnMouseOver()
    {
        bg.DOKill();
        // Hover raises the background alpha from 0.05 to 0.1.
        bg.DOFade(0.1f, 0.2f);
    }

    public void OnMouseLeave()
    {
        bg.DOKill();
        bg.DOFade(0.05f, 0.2f);
    }

    public void OnClick()
    {
        OS.GetInstance().ShowMission();
    }
}
