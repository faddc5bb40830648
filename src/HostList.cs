/*
 * Manages a fading panel of HostItem rows cloned from a template into a container, with row clicks
 * coming back through SelectItem and UnselectItem. Selecting keeps only the clicked row selected,
 * draws a line under this list's lineId from the origin to that row, and asks ManInTheMiddleView
 * to recheck targets. Unselecting clears every row and removes the line. Lock and Unlock toggle
 * input without changing visibility.
 */
using System.Collections.Generic;
using RestSharp;
using DG.Tweening;
using UnityEngine;

public class HostList : MonoBehaviour
{
    public CanvasGroup grp;
    public List<HostItem> hosts;
    public Transform itemContainer;
    public HostItem itemInst;
    public bool isVisible;
    public string lineId;
    public Vector2 lineOffset;

    private void Start()
    {
        // The panel starts hidden and takes no input until FadeIn.
        grp.alpha = 0.0f;
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void FadeIn(float delay = 0.0f)
    {
        isVisible = true;
        grp.DOKill();
        grp.DOFade(1.0f, 0.05f).SetLoops(3, LoopType.Yoyo).SetDelay(delay);
        grp.interactable = true;
        grp.blocksRaycasts = true;
    }

    public void FadeOut(float delay = 0.0f)
    {
        isVisible = false;
        grp.DOKill();
        grp.DOFade(0.0f, 0.05f).SetLoops(3, LoopType.Yoyo).SetDelay(delay);
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void PushHost(string ip, string share = "Private", float delay = 0.0f)
    {
        HostItem a = Instantiate(itemInst);
        a.transform.SetParent(itemContainer, false);
        a.SetIP(ip);
        a.SetShare(share);
        a.FadeIn(delay);
        a.list = this;
        hosts.Add(a);
    }

    public void SelectItem(HostItem i)
    {
        foreach(HostItem h in hosts)
        {
            if(h == i)
            {
                h.Select();
                // The line end is this panel's anchored position plus lineOffset, shifted by the
                // row's own y; a panel at (200, 0) with offset (10, 0) and a row at y -40 gives
                // (210, -40).
                Vector2 position = GetComponent<RectTransform>().anchoredPosition + lineOffset;
                position.y += h.GetComponent<RectTransform>().anchoredPosition.y;
                ManInTheMiddleView.GetInstance().lineDrawer.DrawLine(lineId, new Vector2(0, 0), position, string.Empty);
            }
            else
            {
                h.Unselect();
                // The other rows also lose their hover background at once, because Unselect leaves
                // the alpha as it was.
                h.bg.alpha = 0.0f;
            }
        }

        ManInTheMiddleView.GetInstance().CheckTargets();
    }

    public void UnselectItem(HostItem i)
    {
        foreach (HostItem h in hosts)
        {
            h.Unselect();
        }

        ManInTheMiddleView.GetInstance().lineDrawer.RemoveLine(lineId);
        ManInTheMiddleView.GetInstance().CheckTargets();
    }

    public HostItem GetSelectedTarget()
    {
        foreach(HostItem h in hosts)
        {
            if(h.isSelected == true)
            {
                return h;
            }
        }

        return null;
    }

    public void Lock()
    {
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void Unlock()
    {
        // Input comes back only while the panel is visible, so Unlock never makes a faded-out list
        // clickable.
        if(isVisible == true)
        {
            grp.interactable = true;
            grp.blocksRaycasts = true;
        }
    }

    public void ClearList()
    {
        foreach (HostItem i in hosts)
        {
            Destroy(i.gameObject);
        }

        hosts.Clear();
    }
}
