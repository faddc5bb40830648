/*
 * Fills a sidebar from a JSON node: a splash image, title, address, faction, and one trade row for
 * each element of data.inventory. For each row it checks the agent profile and marks which of the
 * two items is already held unlocked. Disconnect hides and locks the content and starts the
 * warning flash; LoadContent stops the flash and fades the content back in. Each LoadContent call
 * appends rows to tradeContainer and tradeRows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

public class HivemindSidebar : MonoBehaviour
{
    public HivemindBrowser browser;
    public RawImage splashImage;
    public Text title;
    public Text address;
    public Text faction;
    public Flash warning;
    public CanvasGroup content;
    public List<HivemindSidebarTab> tabs;

    public Transform tradeContainer;
    public HivemindTradeRow tradeObj;

    public List<HivemindTradeRow> tradeRows = new List<HivemindTradeRow>();

    private void Start()
    {
        content.alpha = 0f;
        content.interactable = false;
        content.blocksRaycasts = false;
    }
    /// <summary>
    /// Reads a "data" object from d with splash, title, address, faction and inventory keys.
    /// </summary>
    public void LoadContent(JSONNode d = null)
    {
        warning.StopFlash(true);
        // The splash arrives later through the SetSplash callback, so it can appear after the
        // text.
        MediaLoader.GetInstance().GetImage(d["data"]["splash"].Value, SetSplash, null, false);
        title.text = d["data"]["title"].Value.ToUpper();
        address.text = d["data"]["address"].Value;
        // A faction of "Reds" is shown as "[ Reds ]"; a missing or empty faction gives an empty
        // string.
        faction.text = string.IsNullOrEmpty(d["data"]["faction"]) ? string.Empty : "[ " + d["data"]["faction"] + " ]";

        var  inventory = d["data"]["inventory"].AsArray;
        foreach (JSONNode i in inventory)
        {
            HivemindTradeRow row = Instantiate(tradeObj) as HivemindTradeRow;            
            row.browser = this.browser;
            row.transform.SetParent(tradeContainer, false);
            // Each inventory element needs trade_id plus from and to objects; each of those needs
            // a playfab_id for the profile lookup.
            row.tradeId = i["trade_id"].AsInt;
            row.itemFrom.Init(i["from"]);
            row.itemTo.Init(i["to"]);

            bool hasFrom = false;
            bool hasTo = false;
            // Only an item that is owned and not locked counts as held; a locked item is treated
            // like a missing one. Unlike the to side, a from item that isn't held is not dimmed.
            ProfileItem inFrom = AgentProfile.GetInstance().GetItemById(i["from"]["playfab_id"].Value);
            if(inFrom != null)
            {
                if(!inFrom.isLocked)
                {
                    hasFrom = true;
                    row.itemFrom.ShowYes();
                }                
            }

            ProfileItem inTo = AgentProfile.GetInstance().GetItemById(i["to"]["playfab_id"].Value);
            if (inTo != null && !inTo.isLocked)
            {
                hasTo = true;
                row.itemTo.ShowYes();
            }else
            {
                // A to item that isn't held is dimmed to 0.2 alpha.
                row.itemTo.GetComponent<CanvasGroup>().alpha = 0.2f;
            }

            // The pulse marker is shown only when neither item is held; for example, holding the
            // from item but not the to item gives no marker.
            if(!hasFrom && !hasTo)
            {
                row.SetReady();
            }

            tradeRows.Add(row);
        }

        DOTween.Kill(content, false);
        // Three yoyo loops make the content flicker and end visible after a 0.5 s delay.
        content.DOFade(1f, 0.05f).SetDelay(0.5f).SetLoops(3, LoopType.Yoyo);
        content.interactable = true;
        content.blocksRaycasts = true;
    }
    public void RefreshItems(HivemindTradeRow row)
    {
        // Marks both items of the row as held and clears the browser's current row.
        row.ActivateItems();
    }
    public void SetSplash(Texture2D texture)
    {
        if (splashImage != null)
        {
            splashImage.texture = texture;
        }
    }
    public void Disconnect()
    {
        warning.StartFlash();
        DOTween.Kill(content, false);
        content.DOFade(0f, 0.2f);
        content.interactable = false;
        content.blocksRaycasts = false;
    }
    public void HideTabs()
    {
        foreach(HivemindSidebarTab tab in tabs)
        {
            tab.FadeOut();
        }
    }
}
