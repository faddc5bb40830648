/*
 * A legend entry that ties one map asset layer to a proxy address, shows whether a matching
 * network can be connected, and starts or ends that connection through the network registry.
 * SetItem fills the texts, picks the layer and icon from the "Layer" key, stores the proxy and
 * then calls CheckVpns, which sets the can or cannot connect panel. ShowLayer and HideLayer fade
 * the entry and toggle its layer, while ConnectToVpn either quick-connects the matching network or
 * clears the registry's network. The private isConnected flag is shared by these paths and decides
 * whether RefreshTheme applies theme colours.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

public class SatelliteLegendItem : MonoBehaviour
{
    public string domain;
    public string proxy;
    public Text domainTxt;
    public Text titleTxt;
    public Text connectTxt;
    public RawImage icon;
    public RawImage vpnIcon;
    public CanvasGroup grp;
    public CanvasGroup canConnectGrp;
    public CanvasGroup cannotConnectGrp;
    public CanvasGroup hover;
    public SatelliteAssetLayer layer;
    public SatelliteLegend legendRef;
    public bool isLayerActive;
    public bool isActivated;
    public bool isSticky;
    public Texture2D[] icons;
    public Text vpnStatus;

    private bool isConnected;

    // Start is called before the first frame update
    void Start()
    {
        gameObject.SetActive(true);
    }

    public void SetItem(JSONNode data)
    {
        titleTxt.text = data["Title"].Value;

        // A Layer value that matches no case leaves layer and icon as they were, and ShowLayer and
        // HideLayer skip a null layer. icons is indexed 0 to 3 in case order, so it needs at least
        // four entries.
        switch(data["Layer"].Value)
        {
            case "BillBoard":
                layer = SatelliteView.GetInstance().assetsManager.billboardLayer.GetComponent<SatelliteAssetLayer>();
                icon.texture = icons[0];
                break;
            case "Wifi":
                layer = SatelliteView.GetInstance().assetsManager.wifiLayer.GetComponent<SatelliteAssetLayer>();
                icon.texture = icons[1];
                break;
            case "Tower":
                layer = SatelliteView.GetInstance().assetsManager.celltowerLayer.GetComponent<SatelliteAssetLayer>();
                icon.texture = icons[2];
                break;
            case "Cam":
                layer = SatelliteView.GetInstance().assetsManager.webcamLayer.GetComponent<SatelliteAssetLayer>();
                icon.texture = icons[3];
                break;
        }
        
        // An empty Domain value is shown as "Unknown" rather than as a blank label.
        if(data["Domain"].Value != string.Empty)
        {
            domainTxt.text = data["Domain"].Value;
        }
        else
        {
            domainTxt.text = "Unknown";
        }

        proxy = data["Proxy"].Value;
        CheckVpns();
    }

    public void CheckVpns()
    {
        // Any visible, available network whose address equals proxy allows connecting. A match
        // that is also the current connection marks this item connected, but isConnected is never
        // cleared here.
        bool flag = false;
        foreach (TurbineC2Network n in TurbineC2Registry.GetInstance().networks)
        {
            if (n.address.text == proxy && n.isAvailable && n.isVisible)
            {
                flag = true;
                if(n.isConnection)
                {
                    isConnected = true;
                    ActivateVPN();
                }                
            }            
        }

        if (flag)
        {
            CanConnect();
        } else
        {
            CannotConnect();
        }
    }

    public void OnMouseOver()
    {
        DOTween.Kill(hover);
        hover.DOFade(1f, 0.2f);
    }

    public void OnMouseLeave()
    {
        DOTween.Kill(hover);
        hover.DOFade(0f, 0.2f);
    }

    public void OnClick()
    {
        legendRef.SelectItem(this);
    }

    public void ConnectToVpn()
    {
        // This call works as a toggle. It connects only while the layer is shown, the item is not
        // yet connected and a proxy exists; in every other case, including a click while
        // connected, the registry is switched to no network and the item goes offline.
        if (isLayerActive && !isConnected && proxy != string.Empty)
        {
            legendRef.ActivateNetwork(this);
            // Only the first network with a matching address is connected, and unlike CheckVpns
            // this does not check availability or visibility.
            foreach (TurbineC2Network n in TurbineC2Registry.GetInstance().networks)
            {
                if (n.address.text == proxy)
                {
                    n.QuickConnection();
                    break;
                }
            }
            // The item is marked connected even if no network address matched proxy.
            isConnected = true;
            ActivateVPN();
        } else
        {
            TurbineC2Registry.GetInstance().SwitchNetwork(null);
            DeactivateVPN();
        }
    }

    void ActivateVPN()
    {
        vpnStatus.text = "[ VPN CONNECTED ]";
        // RefreshTheme only colours the status when isConnected is true, so callers set
        // isConnected before calling ActivateVPN.
        RefreshTheme(GameController.GetInstance().theme);
    }

    void DeactivateVPN()
    {
        // Going offline clears isConnected and resets both status colours to white, undoing any
        // theme colour.
        vpnStatus.text = "[ VPN OFFLINE ]";
        isConnected = false;
        vpnStatus.color = Color.white;
        vpnIcon.color = Color.white;
    }

    public void CannotConnect()
    {
        SwitchConnectionState(false);
    }

    public void CanConnect()
    {
        SwitchConnectionState(true);
    }

    public void AlreadyConnect()
    {
        if (isConnected)
        {
            connectTxt.text = "ALREADY CONNECTED";
        }
    }

    public void ShowLayer()
    {
        if(layer != null)
        {
            layer.Show();
        }        
        isLayerActive = true;
        isActivated = true;
        DOTween.Kill(grp);
        grp.DOFade(1f, 0.2f);
    }

    public void HideLayer()
    {
        if (layer != null)
        {
            layer.Hide();
        }        
        isLayerActive = false;
        isActivated = false;
        DOTween.Kill(grp);
        grp.DOFade(0.2f, 0.2f);
    }

    public void ActivateLayer()
    {
        // The item is marked connected only when the registry's active network has this item's
        // proxy address and the item is not already connected.
        if(TurbineC2Registry.GetInstance().activeNetwork != null && TurbineC2Registry.GetInstance().activeNetwork.address.text == proxy && !isConnected)
        {
            isConnected = true;
            SwitchConnectionState(true);
            ActivateVPN();
        }        
    }

    public void DeactivateLayer()
    {
        if(TurbineC2Registry.GetInstance().activeNetwork != null)
        {
            // The VPN is shown offline only when a different network is active; with no active
            // network, nothing changes.
            if (TurbineC2Registry.GetInstance().activeNetwork.address.text != proxy)
            {                
                DeactivateVPN();
            }
        }        
    }

    public void RefreshTheme(Theme t)
    {
        if(isConnected)
        {
            vpnStatus.color = t.baseColor;
            vpnIcon.color = t.baseColor;
        }        
    }

    void SwitchConnectionState(bool canConnect)
    {
        if(canConnect)
        {
            canConnectGrp.alpha = 1f;
            canConnectGrp.interactable = true;
            canConnectGrp.blocksRaycasts = true;

            cannotConnectGrp.alpha = 0f;
            cannotConnectGrp.interactable = false;
            cannotConnectGrp.blocksRaycasts = false;
        } else
        {
            // The cannot-connect panel stays faintly visible at 0.25 alpha, while the hidden panel
            // in either branch stops taking clicks by turning off interactable and blocksRaycasts.
            cannotConnectGrp.alpha = 0.25f;
            cannotConnectGrp.interactable = true;
            cannotConnectGrp.blocksRaycasts = true;

            canConnectGrp.alpha = 0f;
            canConnectGrp.interactable = false;
            canConnectGrp.blocksRaycasts = false;
        }
    }
}
