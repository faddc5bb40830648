/*
 * Draws one row of a HostList with an IP and a share label, and asks the owning list to select or
 * unselect it on click. Hover and selection work on the background group: Select paints the
 * background and both labels in the theme's base colour and raises the background to 0.2 alpha.
 * The whole row's group fades in and out with a short three-step yoyo flicker.
 */
using RestSharp;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HostItem : MonoBehaviour
{
    public string ip;
    public string share;
    public Text ipLabel;
    public Text shareLabel;
    public CanvasGroup grp;
    public bool isSelected;
    public CanvasGroup bg;
    public HostList list;
    public Color colorNormal = Color.white;
    public Color colorActive = Color.white;

    private void Start()
    {
        // Start copies the current fields into the labels, so values set either before Start or
        // through SetIP and SetShare end up shown, then applies the game's current theme.
        ipLabel.text = ip;
        shareLabel.text = share;
        RefreshTheme(GameController.GetInstance().theme);
    }

    public void SetIP(string i)
    {
        ip = i;
        ipLabel.text = ip;
    }

    public void SetShare(string s)
    {
        share = s;
        shareLabel.text = share;
    }

    public void FadeIn(float delay = 0.0f)
    {
        grp.DOKill();
        // Three yoyo loops of 0.05 s run up, down and up again, so the row flickers and settles at
        // full opacity about 0.15 s after the delay.
        grp.DOFade(1.0f, 0.05f).SetLoops(3, LoopType.Yoyo).SetDelay(delay);
        grp.interactable = true;
        grp.blocksRaycasts = true;
    }

    public void FadeOut()
    {
        grp.DOKill();
        grp.DOFade(0.0f, 0.05f).SetLoops(3, LoopType.Yoyo);
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void Hide()
    {
        bg.DOKill();
        bg.alpha = 0.0f;
    }

    public void OnMouseOver()
    {
        if (isSelected == false)
        {
            bg.DOKill();
            bg.DOFade(0.05f, 0.2f);
        }
    }

    public void OnMouseLeave()
    {
        if (isSelected == false)
        {
            bg.DOKill();
            bg.DOFade(0.0f, 0.2f);
        }
    }


    public void OnClick()
    {
        if (isSelected == false)
        {
            // list must be set before clicks arrive; HostList.PushHost assigns it.
            list.SelectItem(this);
        }
        else
        {
            list.UnselectItem(this);
        }
    }

    public void Select()
    {
        isSelected = true;
        bg.GetComponent<Image>().color = colorActive;
        ipLabel.color = colorActive;
        shareLabel.color = colorActive;

        bg.DOKill();
        bg.DOFade(0.2f, 0.2f);
    }

    public void Unselect()
    {
        isSelected = false;
        bg.GetComponent<Image>().color = colorNormal;
        ipLabel.color = colorNormal;
        shareLabel.color = colorNormal;
    }

    public void RefreshTheme(Theme t)
    {
        colorActive = t.baseColor;

        if (isSelected)
        {
            Select();
        }
    }
}
