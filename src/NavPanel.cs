/*
 * Collapses and expands the side navigation panel by tweening its LayoutElement minWidth, hides or
 * shows the NavItem titles of the nav's buttons, and saves the choice through PlayerController so
 * Init can restore it. The static instance is set in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NavPanel : MonoBehaviour
{
    public bool collapsed;
    public float normalSize = 450;
    public float collapsedSize = 85;
    public LayoutElement panel;
    public Nav nav;
    public RawImage icon;
    public Texture2D iconCollapse;
    public Texture2D iconExpand;
    public AudioSource audioSrc;

    static NavPanel instance;

    public static NavPanel GetInstance()
    {
        return instance;
    }

    void Start()
    {
        instance = this;
    }

    public void Init()
    {
        // Restores the saved state; unlike TogglePanel, this plays no sound.
        if (PlayerController.GetInstance().IsCollapsedNav())
        {
            CollapsePanel();
        }
        else
        {
            ExpandPanel();   
        }
    }

    public void TogglePanel()
    {
        if (collapsed)
        {
            ExpandPanel();
        }
        else
        {
            CollapsePanel();
        }

        audioSrc.Play();
    }

    public void CollapsePanel()
    {
        // The icon shows the action now available: expand while collapsed, collapse while
        // expanded.
        icon.texture = iconExpand;

        panel.DOKill();
        // From the default 450 this shrinks to 85 over 0.2 s; InBack briefly moves the opposite
        // way before easing in.
        DOTween.To(() => panel.minWidth, tween => panel.minWidth = tween, collapsedSize, 0.2f).SetEase(Ease.InBack);
        collapsed = true;
        HideLabels();
        PlayerController.GetInstance().SetCollapsedNav(true);
    }

    public void ExpandPanel()
    {
        icon.texture = iconCollapse;

        panel.DOKill();
        DOTween.To(() => panel.minWidth, tween => panel.minWidth = tween, normalSize, 0.2f).SetEase(Ease.InBack);
        collapsed = false;
        ShowLabels();
        PlayerController.GetInstance().SetCollapsedNav(false);
    }

    public void HideLabels()
    {
        foreach (NavBtn btn in nav.btns)
        {
            btn.GetComponent<NavItem>().HideTitle();
        }
    }

    public void ShowLabels()
    {
        foreach (NavBtn btn in nav.btns)
        {
            btn.GetComponent<NavItem>().ShowTitle();
        }
    }

}
