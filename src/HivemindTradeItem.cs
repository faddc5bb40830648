/*
 * Shows one side of a trade: it fills the title, level badge and icon from a JSON item and can
 * show a yes or no mark tinted with the theme's base color.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class HivemindTradeItem : MonoBehaviour
{
    public int id;
    public bool isYes = false;
    public RawImage icon;
    public Text title;
    public RawImage level;
    public List<Texture2D> levelIcons;
    public GameObject iconNo;
    public GameObject iconYes;

    private void Start()
    {
        RefreshTheme(GameController.GetInstance().theme);
    }
    public void Init(JSONNode data)
    {
        id = data["id"].AsInt;
        title.text = data["title"].Value;
        // The level indexes levelIcons directly, so it must be 0 to Count-1; a level of 2 uses the
        // third texture.
        level.texture = levelIcons[data["level"].AsInt];

        // The icon is loaded later through SetIcon.
        MediaLoader.GetInstance().GetImage(data["icon"].Value, SetIcon, null, false);
    }
    public void SetIcon(Texture2D i)
    {
        icon.texture = i;
    }
    public void ShowYes()
    {
        if (iconYes != null)
        {
            iconYes.SetActive(true);
            // isYes is set only when a yes icon exists to show.
            this.isYes = true;
        }
    }
    public void ShowNo()
    {
        if (iconNo != null)
        {
            iconNo.SetActive(true);
        }
    }
    public void RefreshTheme(Theme t)
    {
        if (iconYes != null)
        {
            iconYes.GetComponent<RawImage>().color = t.baseColor;
        }

        if (iconNo != null)
        {
            iconNo.GetComponent<RawImage>().color = t.baseColor;
        }
    }
}
