/*
 * Pattern card that the player toggles on and off for analysis. Each time the object is enabled,
 * the loader bar widens from zero over animSpeed, then the content glitches in. Hide runs the
 * reverse and deactivates the object when done. SetItem and SetCatalogItem fill the title, pick an
 * icon from the item class and read a level from catalog custom data. OnClick asks XkeyscoreView
 * to activate or deactivate the pattern, and the card recolors with the theme color.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

using PlayFab.ClientModels;
using DG.Tweening;

public class XKeyscorePattern : MonoBehaviour
{
    public List<Sprite> icons;

    public string id;
    public string itemClass;

    public Text title;
    public Image icon;

    public Image background;

	public Image progress;

    public CanvasGroup grp;

    public bool activated;
    /// <summary>
    /// Index into levels, taken from the catalog "level" field.
    /// </summary>
    public int itemLevel = 1;

    public Image iconLevel;
    public List<Sprite> levels;

    [Header("Components")]
    public Pulse iconPulse;
    public ColorSwitcher circle;

    public Color colorNormal = Color.white;
    public Color colorActive = Color.white;

    public CanvasFader container;
    public Transform loader;

    public float animSpeed = 0.4f;

    /// <summary>
    /// Set by Hide and cleared by OnEnable, so Hide acts only once per enable.
    /// </summary>
    private bool hidden = false;

    private bool audioOn = true;

    public AudioSource toggleAudio;

    void Start()
    {
        RefreshTheme(GameController.GetInstance().theme);
    }

    void OnEnable()
    {
        hidden = false;

        container.Hide();

        // The loader starts at zero width on x only and keeps its height.
        loader.localScale = new Vector3(0, 1, 1);

        DOTween.Kill(loader, false);

        loader.DOScale(Vector3.one, animSpeed).SetEase(Ease.InOutQuad).OnComplete(OnLoaderComplete);

        if (loader.GetComponent<AudioSource>() != null && audioOn)
        {
            loader.GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Returns this for chaining. It only affects loader sounds in later OnEnable or Hide calls.
    /// </summary>
    public XKeyscorePattern SetAudio(bool a)
    {
        audioOn = a;
        return this;
    }

    public void OnLoaderComplete()
    {
        container.GlitchIn();
        // The loader collapses back to zero width once the content is visible.
        loader.localScale = new Vector3(0, 1, 1);
    }

    public void Hide()
    {
        if(!hidden)
        {
            hidden = true;

            container.Hide();
            loader.localScale = Vector3.one;

            DOTween.Kill(loader, false);

            loader.DOScale(new Vector3(0, 1, 1), animSpeed).SetEase(Ease.InOutQuad).OnComplete(OnHideComplete);

            if (loader.GetComponent<AudioSource>() != null && audioOn)
            {
                loader.GetComponent<AudioSource>().Play();
            }
        }
    }

    public void OnHideComplete()
    {
        gameObject.SetActive(false);
    }

    public void SetItem(ItemInstance item)
    {
        id = item.ItemId;

        title.text = item.DisplayName;
        itemClass = item.ItemClass;

        // pattern_document uses icons[0], pattern_communication uses icons[1], and any other class
        // uses icons[2], so icons needs three sprites.
        if(itemClass == "pattern_document")
        {
            icon.sprite = icons[0];
        }
        else if (itemClass == "pattern_communication")
        {
            icon.sprite = icons[1];
        }
        else
        {
            icon.sprite = icons[2];
        }

        // The level comes from the catalog entry's custom JSON. Without a catalog entry, the level
        // and level icon keep their current values.
        CatalogItem catalogItem = XkeyscoreView.GetInstance().GetCatalogItem(item.ItemId);
        if (catalogItem != null)
        {
            JSONNode data = JSON.Parse(catalogItem.CustomData);
            if (data != null)
            {
                itemLevel = data["level"].AsInt;
                // The level is used directly as an index, so level 2 needs at least three sprites
                // in levels.
                iconLevel.sprite = levels[itemLevel];
            }
        }
    }

    public void SetCatalogItem(CatalogItem item)
    {
        id = item.ItemId;

        title.text = item.DisplayName;
        itemClass = item.ItemClass;

        // Same icon and level rules as SetItem, read straight from the given catalog item.
        if (itemClass == "pattern_document")
        {
            icon.sprite = icons[0];
        }
        else if (itemClass == "pattern_communication")
        {
            icon.sprite = icons[1];
        }
        else
        {
            icon.sprite = icons[2];
        }

        JSONNode data = JSON.Parse(item.CustomData);
        if (data != null)
        {
            itemLevel = data["level"].AsInt;
            iconLevel.sprite = levels[itemLevel];
        }
    }

    public void SetProgress(float p)
    {
        progress.fillAmount = p;
    }

    public void Activate()
    {
        background.GetComponent<ColorSwitcher>().SwitchColor(colorActive);
        icon.GetComponent<ColorSwitcher>().SwitchColor(colorActive);
        title.GetComponent<ColorSwitcher>().SwitchColor(colorActive);

        circle.SwitchColor(colorActive);

        iconPulse.StartPulse();

        activated = true;

        if(toggleAudio != null)
            toggleAudio.Play();
    }

    public void Deactivate()
    {
        background.GetComponent<ColorSwitcher>().SwitchColor(colorNormal);
        icon.GetComponent<ColorSwitcher>().SwitchColor(colorNormal);
        title.GetComponent<ColorSwitcher>().SwitchColor(colorNormal);
        circle.SwitchColor(colorNormal);

        iconPulse.StopPulse();

        activated = false;

        if(toggleAudio != null)
            toggleAudio.Play();
    }

    public void OnClick()
    {

        // Deactivation is refused while the view is analysing. The view is told first, then the
        // card's own visuals change.
        if (activated)
        {
            if (!XkeyscoreView.GetInstance().IsAnalysing())
            {
                XkeyscoreView.GetInstance().DeactivatePattern(this);
                Deactivate();
            }
        }
        else if (XkeyscoreView.GetInstance().rightGage.GetValue() < XkeyscoreView.GetInstance().maxCpu && XkeyscoreView.GetInstance().nodes.Count > 1)
        {
            // Activation requires the right gauge to be below maxCpu and more than one node on the
            // graph, so with a single node a click does nothing.
            XkeyscoreView.GetInstance().ActivatePattern(this);
            Activate();
        }
    }

    public void RefreshTheme(Theme t)
    {
        // Only the active color follows the theme, while colorNormal stays. The card recolors now
        // only if it is active; otherwise the new color applies at the next Activate.
        colorActive = t.baseColor;

        if (activated)
        {
            background.GetComponent<ColorSwitcher>().SwitchColor(colorActive);
            icon.GetComponent<ColorSwitcher>().SwitchColor(colorActive);
            title.GetComponent<ColorSwitcher>().SwitchColor(colorActive);

            circle.SwitchColor(colorActive);
        }
    }
}
