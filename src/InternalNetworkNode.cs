/*
 * Represents one node on a hex-grid map of an internal network, revealed in stages from saved
 * player data. UpdateStatus builds the node's full path, marks it as the active zone's target, as
 * hacked or as scanned. For a scanned node it reveals nearby tiles and, if the node is
 * fingerprinted, its type icon. RevealType picks the icon and decides whether the node is
 * clickable, and a click then routes by type to the grid's feed or to a terminal command, while
 * hover highlights the tiles collected in area.
 */
using System;
using System.Collections.Generic;
using RestSharp;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InternalNetworkNode : MonoBehaviour
{
    public int id;
    public int tile;
    public string address;
    public string domain;
    public string type;
    public bool wmi;
    public bool hvm;
    public string fullPath;
    public CanvasGroup grp;
    public HexGrid grid;
    public bool isScanned;
    public bool isFingerprint;
    public bool isHacked;
    public List<Texture2D> icons;
    public AudioSource audioSrc;
    public bool processing = false;
    public Pulse pulse;

    /// <summary>
    /// Tiles closer than half this radius are fully revealed; tiles within the full radius are
    /// revealed or only partly revealed, depending on isFingerprint.
    /// </summary>
    public float areaRadius = 100f;

    private List<HexTile> area = new List<HexTile>();
    private bool isClickable = false;

    private RawImage icon;

    private Color normalColor = Color.white;
    private Color activeColor = Color.white;
    private Color specialColor = Color.white;

    private void Start()
    {
        pulse.gameObject.SetActive(false);

        hvm = false;

        if (icon == null)
        {
            icon = GetComponent<RawImage>();
        }

        if (audioSrc == null)
        {
            audioSrc = GetComponent<AudioSource>();
        }

        grp.alpha = 0.0f;
        RefreshTheme(GameController.GetInstance().theme);
    }

    public void UpdateStatus()
    {
        // fullPath is built once and then kept: a WMI node joins the address and the lowercased
        // domain with no separator, and any other node uses the domain, a dot, then the address,
        // so domain "Cam" and address "corp" give "Cam.corp".
        if (string.IsNullOrEmpty(fullPath))
        {
            if (wmi == true)
            {
                fullPath = address + domain.ToLower();
            }
            else
            {
                fullPath = domain + "." + address;
            }
        }

        if (ARController.GetInstance().hivemindView.globeLayer.activeZone)
        {
            string signature = ARController.GetInstance().hivemindView.globeLayer.activeZone.signature;
            if (signature.ToLower() == fullPath.ToLower())
            {
                hvm = true;
            }
        }

        HivemindProgress a = PlayerController.GetInstance().GetHivemindProgress(address);

        // UpdateStatus only ever turns these flags on and never clears them.
        if ((a.hackedRegistries.Contains(fullPath)) || (a.hackedWebcams.Contains(fullPath)))
        {
            isHacked = true;
        }

        // A WiFi node counts as hacked as soon as a MAC is saved for the network.
        if (!string.IsNullOrEmpty(a.mac) && type == "NT4.WiFi")
        {
            isHacked = true;
        }

        if (PlayerController.GetInstance().HasDictionaryTarget(fullPath) || PlayerController.GetInstance().HasDictionaryWMI(fullPath))
        {
            isScanned = true;

            if (PlayerController.GetInstance().IsFingerprint(fullPath))
            {
                isFingerprint = true;
                RevealType();
            }

            RevealArea();
        }
    }

    public void RevealArea()
    {
        foreach (HexTile t in grid.tiles)
        {
            if (t != null)
            {
                // Distance compares anchored positions; with areaRadius 100, a tile 40 away is
                // fully revealed, and one 80 away is fully revealed only for a fingerprinted node
                // and partly revealed otherwise.
                float distance = Vector2.Distance(t.GetComponent<RectTransform>().anchoredPosition, GetComponent<RectTransform>().anchoredPosition);

                if (distance < areaRadius / 2)
                {
                    t.Reveal();
                    // Each call appends every tile within the radius to area, which feeds hover
                    // highlighting and PickTilePosition.
                    area.Add(t);
                }
                else if (distance < areaRadius)
                {
                    if (isFingerprint == true)
                    {
                        t.Reveal();
                    }
                    else
                    {
                        t.PartialReveal();
                    }

                    area.Add(t);
                }
            }
        }

        FadeIn();
    }

    public void RevealType()
    {
        // Scale drops to zero so that Pop can grow the icon back with an overshoot ease.
        transform.localScale = Vector3.zero;
        // icons is indexed by position: 0 default, 1 WiFi, 2 camera, 6 registry, and 5 for a
        // non-clickable hvm node, so the list needs at least seven entries.
        switch (type)
        {
            case "NT4.WiFi":
                icon.texture = icons[1];
                isClickable = true;
                break;

            case "NT4.Camera":
                icon.texture = icons[2];
                isClickable = true;
                break;

            case "NT4.PersonRegistry":
                icon.texture = icons[6];
                isClickable = true;
                break;

            default:
                icon.texture = icons[0];
                break;
        }

        // Only clickable types that are not yet hacked get the active colour and a running pulse.
        if (isClickable && !isHacked)
        {
            icon.color = activeColor;
            pulse.gameObject.SetActive(true);
            pulse.StartPulse();
        }
        else
        {
            icon.color = normalColor;
            pulse.StopPulse();
            pulse.gameObject.SetActive(false);
        }

        // An hvm node overrides the colour with the success colour and unlocks its signature in
        // the feed.
        if (hvm)
        {
            if (isClickable == false)
            {
                icon.texture = icons[5];
            }
            icon.color = specialColor;
            grid.feed.UnlockSignature(fullPath);
        }

        Pop();

        grp.interactable = true;
        grp.blocksRaycasts = true;
    }

    public void Pop()
    {
        transform.DOKill();
        transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    public void FadeIn()
    {
        grp.DOKill();
        grp.DOFade(1.0f, 0.2f);
    }

    public void FadeOut()
    {
        grp.DOKill();
        grp.DOFade(0.0f, 0.2f);
    }

    public void OnMouseOver()
    {
        if (processing == false && isClickable)
        {
            foreach (HexTile t in area)
            {
                t.Hover();
            }

            audioSrc.Play();
        }
    }

    public void OnMouseLeave()
    {
        if (processing == false && isClickable)
        {
            foreach (HexTile t in area)
            {
                t.Leave();
            }
        }
    }

    public void OnClick()
    {
        if (processing == false && isClickable)
        {
            if (type == "NT4.Camera")
            {
                if (isHacked == false)
                {
                    grid.feed.AttackWebcam(this);
                }
            }

            if (type == "NT4.PersonRegistry")
            {
                if (isHacked == true)
                {
                    grid.feed.LoadRegistryProfile(this);
                }
                else
                {
                    grid.feed.AttackRegistry(this);
                }
            }

            // A WiFi click pushes an airodump terminal command whatever its hacked state.
            if (type == "NT4.WiFi")
            {
                TerminalCommandRequest request = new TerminalCommandRequest("airodump");
                AppManager.GetInstance().PushCommand(request);
            }
        }
    }

    public void RefreshTheme(Theme t)
    {
        activeColor = t.baseColor;
        specialColor = t.successColor;

        // Only fingerprinted nodes, whose icon is already revealed, are recoloured: the success
        // colour for hvm and the base colour otherwise.
        if (hvm)
        {
            if (isFingerprint)
            {
                icon.color = specialColor;
            }
        }
        else
        {
            if (isFingerprint)
            {
                icon.color = activeColor;
            }
        }
    }

    public Vector2 PickTilePosition()
    {
        // Returns the position of a random tile from area; integer Random.Range excludes the upper
        // bound, and area must be non-empty.
        return area[UnityEngine.Random.Range(0, area.Count)].GetComponent<RectTransform>().anchoredPosition;
    }
}
