/*
 * One node in an external network diagram: it draws lines to its connected nodes, shows an
 * endpoint, hidden, visible or vulnerable icon, and pops in whenever its status changes. Status
 * depends on whether the player holds a dictionary target named by domain plus address, and
 * whether the hivemind globe's active zone breaches that same name.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class ExternalNetworkNode : MonoBehaviour
{
    public int id;
    public string address;
    public string domain;
    public string status;
    
    public RawImage icon;
    public Texture2D iconHidden;
    public Texture2D iconVisible;
    public Texture2D iconVulnerable;
    public Texture2D iconEndpoint;

    public LineDrawer lineDrawer;
    public List<Transform> connections;

    public bool isEndpoint;
    public bool isVulnerable;

    private Color breachColor = Color.white;
    
    void Start()
    {
        if(isEndpoint) {
            icon.texture = iconEndpoint;
        } else {
            icon.texture = iconHidden;
        }
        Init();
        UpdateNetworkNodeStatus();
        RefreshTheme(GameController.GetInstance().theme);
    }
    
    public void SetAddress(string a)
    {
        address = a;
    }
    
    public void UpdateNetworkNodeStatus()
    {
        if(!isEndpoint) {
            // The lookup key joins the two with a dot, e.g. domain "mail" and address "corp.net"
            // give "mail.corp.net"; with no active zone the node stays hidden even if the target
            // is held.
            if(PlayerController.GetInstance().HasDictionaryTarget(domain + "." + address) && ARController.GetInstance().hivemindView.globeLayer.activeZone != null) {
                if(ARController.GetInstance().hivemindView.globeLayer.activeZone.breach == domain + "." + address) {
                    SetStatus("vulnerable");
                } else {
                    SetStatus("visible");
                }
            } else {
                SetStatus("hidden");
            }
        }
    }
    
    public void SetStatus(string s)
    {
        // Only a real change animates, so repeated refreshes with the same status do not restart
        // the pop.
        if(status != s) {
            Pop();
        }
        status = s;
        if(status == "visible") {
            icon.texture = iconVisible;
        } else if(status == "vulnerable") {
            isVulnerable = true;
            icon.texture = iconVulnerable;
            icon.color = breachColor;
        } else {
            icon.texture = iconHidden;
        }
    }

    public void Pop()
    {
        // Snapping to zero first makes the 0.5-second OutBack ease grow from nothing and overshoot
        // slightly.
        transform.localScale = Vector3.zero;
        DOTween.Kill(transform);
        transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    IEnumerator DelayedInit()
    {
        yield return new WaitForSeconds(2f);
        Init();
    }
    
    public void Init()
    {
        Vector2 e0 = GetComponent<RectTransform>().anchoredPosition;
        int i = 0;
        foreach(Transform connection in connections)
        {
            Vector2 e1 = connection.GetComponent<RectTransform>().anchoredPosition;
            // Ids are unique per node and connection index, e.g. node 3's second connection is
            // "ext-connection-3-1".
            string lineId = "ext-connection-" + id.ToString() + "-" + i.ToString();
            lineDrawer.DrawLine(lineId, e0, e1, "ab");
            i++;
        }
    }
    
    public void RefreshTheme(Theme t)
    {
        breachColor = t.successColor;
        if(status == "vulnerable") {
            icon.color = breachColor;
        }
    }
}
