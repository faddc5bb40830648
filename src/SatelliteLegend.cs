/*
 * Builds legend items from the data.View.Legends array of a JSON config and routes clicks to them.
 * SelectItem toggles an item's layer. ActivateLegend activates the layers whose proxy equals the
 * current proxy. ActivateNetwork deactivates every other item's layer.
 */
using System.Collections.Generic;
using UnityEngine;

public class SatelliteLegend : MonoBehaviour
{
    public SatelliteLegendItem itemRef;
    public List<SatelliteLegendItem> items = new List<SatelliteLegendItem>();
    public List<SatelliteAssetLayer> layers = new List<SatelliteAssetLayer>();
    
    public void SetItemsValue(SimpleJSON.JSONNode currentData)
    {
       // Items are appended, so calling this twice without ResetLegends duplicates the legend.
       foreach (SimpleJSON.JSONNode value in currentData["data"]["View"]["Legends"].AsArray)
        {
            var i = Instantiate(itemRef);
            i.transform.SetParent(transform,false);
            // The copy is activated explicitly, so the template itemRef can stay inactive.
            i.gameObject.SetActive(true);
            i.SetItem(value);
            items.Add(i);
        }        
    }

    public void ResetLegends()
    {
        foreach(SatelliteLegendItem i in items)
        {
            Destroy(i.gameObject);
        }
        items.Clear();
    }

    public void SelectItem(SatelliteLegendItem i)
    {
        if(i.isActivated)
        {
            i.HideLayer();
        }
        else
        {
            i.ShowLayer();
        }
    }

    public void ActivateLegend()
    {
        foreach(SatelliteLegendItem i in items)
        {
            if(i.proxy == TurbineC2Registry.GetInstance().GetProxy())
            {
                i.ActivateLayer();
            }
        }
    }

    public void ActivateNetwork(SatelliteLegendItem item)
    {
        foreach(SatelliteLegendItem i in items)
        {
            if(i != item)
            {
                i.DeactivateLayer();
            }
        }
    }
}
