/*
 * Drives one selectable attack entry in a list: hover dims it, and a click hands it to the
 * ManInTheMiddleView singleton to be selected or unselected. Select and Unselect recolour the box,
 * icon and label between two colours, and a locked entry ignores hover and new selection.
 */
using RestSharp;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class AttackItem : MonoBehaviour
{
    public string title;
    public Text label;
    public Image icon;
    public Image box;
    public bool isLocked;
    public bool isSelected;
    public CanvasGroup grp;
    public Color colorNormal = Color.white;
    public Color colorActive = Color.white;

    /* PUBLIC METHODS */

    public void OnMouseOver()
    {
        if(isLocked == false && isSelected == false)
        {
            // DOKill stops any running fade on the group so the new tween does not fight an older
            // one.
            grp.DOKill();
            grp.DOFade(0.6f, 0.2f);
        }
    }

    public void OnMouseLeave()
    {
        if(isLocked == false && isSelected == false)
        {
            grp.DOKill();
            grp.DOFade(1.0f, 0.2f);
        }
    }

    public void OnClick()
    {
        if(isLocked == false && isSelected == false)
        {
            ManInTheMiddleView.GetInstance().SelectAttack(this);
        }
        else if(isSelected == true)
        {
            // This branch checks only isSelected, so a click on a selected entry unselects it even
            // when the entry is locked.
            ManInTheMiddleView.GetInstance().UnselectAttack();
        }
    }

    public void Select()
    {
        isSelected = true;
        box.color = colorActive;
        icon.color = colorActive;
        label.color = colorActive;
        grp.DOKill();
        grp.DOFade(1.0f, 0.2f);
    }

    public void Unselect()
    {
        isSelected = false;
        box.color = colorNormal;
        icon.color = colorNormal;
        label.color = colorNormal;
    }

    public void RefreshTheme(Theme t)
    {
        colorActive = t.baseColor;

        // Colours are reapplied only when selected; an unselected entry keeps colorNormal, which
        // the theme does not change.
        if(isSelected)
        {
            Select();
        }
    }
}
