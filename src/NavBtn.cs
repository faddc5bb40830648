/*
 * Drives one navigation button's highlight, a line scaled between zero and full height plus a
 * background fade, on hover and on focus. Focus keeps the highlight after the pointer leaves, and
 * a click moves focus within the parent Nav and opens the subnav. It also starts and stops
 * tutorial pulsing on the NavItems of the main nav and the subnav by title.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

public class NavBtn : MonoBehaviour
{
    public Transform line;
    public CanvasGroup bg;
    public bool hasFocus;
    public Nav nav;
    public Nav subnav;

    /// <summary>
    /// Only the y axis changes: 0 hides the line and 1 shows it.
    /// </summary>
    Vector3 activeScale = new Vector3(1, 1, 1);
    Vector3 hiddenScale = new Vector3(1, 0, 1);

    public AudioSource audioSrc;

    public bool isDraggable;

    public bool isCollapsed;
    public CanvasFader title;

    public bool isPrimaryNav;

    void Start()
    {
        line.localScale = hiddenScale;
        bg.alpha = 0;

        if (audioSrc == null)
        {
            audioSrc = GetComponent<AudioSource>();
        }

        // Collapsed buttons hide their title and ignore clicks until hovered.
        if (isCollapsed)
        {
            title.Hide();
            bg.interactable = false;
            bg.blocksRaycasts = false;
        }
    }

    #region Events
    public void OnMouseOver()
    {
        line.DOKill();
        DOTween.To(() => line.localScale, lineTween => line.localScale = lineTween, activeScale, 0.2f).SetEase(Ease.InOutQuad);
        bg.DOKill();
        bg.DOFade(1.0f, 0.2f);

        // No sound plays for a focused button, nor for a draggable one entered while the left
        // mouse button is held.
        if (!hasFocus)
        {
            if (!Input.GetMouseButton(0) || !isDraggable)
            {
                audioSrc.Play();
            }      
        }

        if (isCollapsed)
        {
            title.GlitchIn(0);
            bg.interactable = true;
            bg.blocksRaycasts = true;
        }
    }

    public void OnMouseLeave()
    {
        // A focused button keeps its highlight and collapsed title until RemoveFocus clears
        // hasFocus.
        if (!hasFocus)
        {
            line.DOKill();
            DOTween.To(() => line.localScale, lineTween => line.localScale = lineTween, hiddenScale, 0.2f).SetEase(Ease.InOutQuad);
            bg.DOKill();
            bg.DOFade(0, 0.2f);

            if (isCollapsed)
            {
                title.FadeOut(0);
                bg.interactable = false;
                bg.blocksRaycasts = false;
            }
        }
    }

    public void OnClick()
    {
        if (nav != null)
        {
            // nav.RemoveFocus also clears this button, so AddFocus must come after it.
            nav.RemoveFocus();
        }

        AddFocus();

        if (subnav != null)
        {
            subnav.Show();
        }

        if (isPrimaryNav)
        {
            Singleton<QuickTutorialManager>.Instance.HideItem(3);
        }
    }

    public void ClickReset()
    {
        GameController.GetInstance().ResetConfirm();
    }

    public void AddFocus()
    {
        // hasFocus is set before OnMouseOver, so gaining focus by a click plays no hover sound.
        hasFocus = true;

        OnMouseOver();
    }

    public void RemoveFocus()
    {
        // Cleared before OnMouseLeave, whose highlight removal runs only when hasFocus is false.
        hasFocus = false;

        if(subnav != null) subnav.Hide();

        OnMouseLeave();
    }

    /// <summary>
    /// Every main-nav button must carry a NavItem; each one whose title equals node.Value starts
    /// pulsing, and then matching subnav items do too.
    /// </summary>
    public void CheckMainNavTitle(JSONNode node)
    {
        foreach (NavBtn btn in OS.GetInstance().mainNav.btns)
        {
            NavItem item = btn.GetComponent<NavItem>();

            if (node.Value == item.title)
            {
                item.NavTutorialToClick();
            }
        }
        SetSubNavTutorialToCLick(node);
    }

    public void RemoveMainNavTitle(string appTitle)
    {
        // Main-nav pulses are stopped only when a pulsing subnav item with this title was found.
        if (RemoveSubnavTitle(appTitle))
        {
            foreach (NavBtn btn in OS.GetInstance().mainNav.btns)
            {
                NavItem item = btn.GetComponent<NavItem>();
                item.DeactivateNavTutorialToClick();
            }
        }
    }

    /// <summary>
    /// Stops at the first pulsing match and reports whether one existed; subnav must be assigned
    /// here.
    /// </summary>
    bool RemoveSubnavTitle(string appTitle)
    {
        foreach (NavBtn btn in subnav.btns)
        {
            NavItem item = btn.GetComponent<NavItem>();

            if (appTitle == item.title && item.isPulsing)
            {
                item.DeactivateNavTutorialToClick();
                return true;
            }
        }
        return false;
    }
    #endregion

    void SetSubNavTutorialToCLick(JSONNode node)
    {
        if (subnav != null) { 

            foreach (NavBtn btn in subnav.btns)
            {
                NavItem item = btn.GetComponent<NavItem>();

                if (item.title == node.Value)
                {
                    item.NavTutorialToClick();          
                }
            }
        }

    }
}
