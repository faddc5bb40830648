/*
 * Shows one trade in the sidebar. Hovering highlights its background, and a click sends "info
 * <tradeId>" to the browser's terminal and stores this row as browser.currentRow. ActivateItems,
 * reached through HivemindSidebar.RefreshItems, later marks both items as held and clears that
 * current row.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using DG.Tweening;

public class HivemindTradeRow : MonoBehaviour
{
    public HivemindBrowser browser;
    public int tradeId;
    public HivemindTradeItem itemFrom;
    public HivemindTradeItem itemTo;
    public Pulse fromMarker;
    public CanvasGroup bg;

    JSONNode data;

    private void Start()
    {
        // The pulse marker stays hidden until SetReady.
        fromMarker.gameObject.SetActive(false);
        RefreshTheme(GameController.GetInstance().theme);
    }
    public void OnMouseOver()
    {
        DOTween.Kill(bg, false);
        bg.DOFade(0.2f, 0.2f);
    }
    public void OnMouseLeave()
    {
        DOTween.Kill(bg, false);
        bg.DOFade(0f, 0.2f);
    }
    public void OnClick()
    {
        // For example, trade id 12 sends the command "info 12".
        browser.terminal.ValidateCommand("info " + tradeId);
        browser.currentRow = this;
    }
    public void SetReady()
    {
        fromMarker.gameObject.SetActive(true);
        fromMarker.StartPulse();
    }
    public void RefreshTheme(Theme t)
    {
        bg.GetComponent<RawImage>().color = t.baseColor;
        fromMarker.GetComponent<RawImage>().color = t.baseColor;
    }
    public void ActivateItems()
    {
        itemFrom.ShowYes();
        itemTo.ShowYes();

        browser.currentRow = null;
    }
}
