/*
 * Builds the faction item inventory from a bundled JSON text asset and lets the player pick items
 * into a chosen area. GetInventory creates one FactionItem per entry in data.items. It then sets a
 * flag that FactionWar checks, so the inventory is built only once. ChooseItem copies a picked
 * item into the chosen area.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using PlayFab;

public class FactionInventory : Singleton<FactionInventory>
{
    [SerializeField]
    FactionItem itemRef;
    [SerializeField]
    Transform itemParentTransform;
    [SerializeField]
    Transform choosenItemTransform;

    [SerializeField]
    TextAsset itemJSon;
    [SerializeField]
    List<FactionItem> items = new List<FactionItem>();
    public List<FactionItem> currentSelectedItems = new List<FactionItem>();
    public bool hasIntantiatedItems;
    private int currentItemChooseNumb;

    public void GetInventory()
    {
        JSONNode node = JSON.Parse(itemJSon.text);
        foreach (JSONNode n in node["data"]["items"].AsArray)
        {
            FactionItem inst = Instantiate(itemRef);
            inst.transform.SetParent(itemParentTransform, false);
            inst.SetValues(n);
            inst.gameObject.SetActive(true);
            items.Add(inst);
        }
        hasIntantiatedItems = true;
    }

    public void ChooseItem(FactionItem f)
    {
        // See if the item has already been selected
        System.Predicate<FactionItem> findAgent = p => p.GetTitle() == f.GetTitle();
        // Items are matched by title, so an item whose title is already chosen is refused. The
        // counter is only ever incremented, so at most three items can be chosen this way.
        if (!currentSelectedItems.Exists(findAgent) && currentItemChooseNumb < 3)
        {
            // The copy goes into the chosen area, and the original stays in the inventory list.
            FactionItem inst = Instantiate(f);
            inst.gameObject.SetActive(true);
            inst.transform.SetParent(choosenItemTransform, false);
            currentSelectedItems.Add(inst);
            currentItemChooseNumb++;
        }
        else
        {
            Debug.Log("Tu l'as deja");
        }
    }
}
