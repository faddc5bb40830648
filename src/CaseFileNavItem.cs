/*
 * Drives one tab of the case file. Its background fades to 0.1 on hover and to 0.2 when active,
 * and its section glitches in on Activate and hides on Deactivate.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// CaseFileNavItem is a section tab of the case file.
/// </summary>
public class CaseFileNavItem : MonoBehaviour
{
    public CanvasFader section;
    public CanvasGroup background;
    public CommandCenterNewFlag newFlag;
    public bool isActive;


    private void Start()
    {
        background.alpha = 0f;
    }

    public void OnMouseOver()
    {
        // Hover fades are skipped for the active tab, so its 0.2 highlight stays.
        if (!isActive)
        {
            DOTween.Kill(background, false);
            background.DOFade(0.1f, 0.2f);
        }
    }

    public void OnMouseLeave()
    {
        if (!isActive)
        {
            DOTween.Kill(background, false);
            background.DOFade(0f, 0.2f);
        }
    }

    public void Activate()
    {
        isActive = true;
        DOTween.Kill(background, false);
        background.DOFade(0.2f, 0.2f);
        section.GlitchIn(0f);
    }

    public void ActivateNewFlag()
    {
        newFlag.Activate();
    }

    public void DeactivateNewFlag()
    {
        newFlag.Deactivate();
    }

    public void Deactivate()
    {
        isActive = false;
        section.Hide();
        // Runs after isActive is cleared, so the leave fade applies and the background returns to
        // 0.
        OnMouseLeave();
    }
}
