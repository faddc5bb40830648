/*
 * Fills the settings screen with Wi-Fi rows, device details, a hotspot entry, and IP and gateway
 * groups that are shown or hidden by alpha. Two sidebars, one for Wi-Fi and one for device info,
 * share the same hidden and active positions. ShowWifi and ShowInfo each slide one sidebar in, and
 * Back slides both out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhoneAppSettings : PhoneAppBase {
    public Transform container;
    public Transform wifiContainer;
    public RectTransform sidebarWifi;
    public RectTransform sidebarInfo;
    public CanvasGroup ipGrp;
    public CanvasGroup networkGateGrp;
    public PhoneWifiRow wifiObj;
    public Text vendor;
    public Text model;
    public Text number;
    public Text os;
    public Text mac;
    public Text ip;
    public Text networkGateway;
    public PhonePersonalHotspot hotspot;
    public ManualScroller infoScroller;
    Vector2 hiddenPos = new Vector2(160f, -40f);
    Vector2 activePos = new Vector2(-160f, -40f);

    void Start() {
        sidebarWifi.anchoredPosition = hiddenPos;
        sidebarInfo.anchoredPosition = hiddenPos;
    }

    /// <summary>
    /// There is no empty check here; an empty array leaves the list empty and the launcher visible.
    /// </summary>
    public void SetWifi(SimpleJSON.JSONNode data) {
        foreach (SimpleJSON.JSONNode row in data.AsArray) {
            PhoneWifiRow wRow = Instantiate(wifiObj);
            wRow.transform.SetParent(wifiContainer, false);
            wRow.SetData(row);
        }
    }

    public void SetInfo(SimpleJSON.JSONNode data) {
        vendor.text = data["vendor"].Value;
        model.text = data["model"].Value;
        number.text = data["number"].Value;
        os.text = data["os"].Value;
        mac.text = data["mac"].Value;
    }

    public void SetHotspot(SimpleJSON.JSONNode data) {
        // "false" or "0" hides the hotspot; any other value, even an empty string, goes to
        // SetProxy unchanged.
        if (data.Value == "false" || data.Value == "0") {
            hotspot.Hide();
            return;
        }

        hotspot.SetProxy(data.Value);
    }

    public void SetIP(SimpleJSON.JSONNode data) {
        // Unlike SetHotspot, an empty value also counts as absent here.
        if (data.Value == "false" || string.IsNullOrEmpty(data.Value) || data.Value == "0") {
            ToggleIpGrp(false);
            return;
        }

        ToggleIpGrp(true);
        ip.text = data.Value;
    }

    
    
    public void SetNetworkGateway(SimpleJSON.JSONNode data) {
        if (data.Value == "false" || string.IsNullOrEmpty(data.Value) || data.Value == "0") {
            ToggleNetwordGatewayGrp(false);
            return;
        }

        ToggleNetwordGatewayGrp(true);
        networkGateway.text = data.Value;
    }


    /// <summary>
    /// Only alpha changes, so the hidden group keeps its layout space and its interactable and
    /// raycast settings.
    /// </summary>
    public void ToggleIpGrp(bool activate) {
        if (activate) {
            ipGrp.alpha = 1f;
        }
        else {
            ipGrp.alpha = 0f;
        }
    }

    public void ToggleNetwordGatewayGrp(bool activate) {
        if (activate) {
            networkGateGrp.alpha = 1f;
        }
        else {
            networkGateGrp.alpha = 0f;
        }
    }
    
    public void ShowWifi() {
        sidebarWifi.transform.SetAsLastSibling();

        sidebarWifi.DOKill();
        sidebarWifi.DOAnchorPos(activePos, 0.2f).SetEase(Ease.InOutQuad);
    }

    public void ShowInfo() {
        sidebarInfo.transform.SetAsLastSibling();

        sidebarInfo.DOKill();
        sidebarInfo.DOAnchorPos(activePos, 0.2f).SetEase(Ease.InOutQuad);

        // Sets the info scroller's scroll value to 1 every time the panel opens, so it does not
        // keep the last position.
        infoScroller.scroll.value = 1f;
    }

    /// <summary>
    /// Both sidebars are sent out whichever one is open; tweening one that is already hidden just
    /// holds it at the hidden position.
    /// </summary>
    public void Back() {
        sidebarWifi.DOKill();
        sidebarWifi.DOAnchorPos(hiddenPos, 0.2f).SetEase(Ease.InOutQuad);

        sidebarInfo.DOKill();
        sidebarInfo.DOAnchorPos(hiddenPos, 0.2f).SetEase(Ease.InOutQuad);
    }
}
