/*
 * Inventory entry filled from a JSON node; clicking it passes the item to the FactionInventory
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public class FactionItem : MonoBehaviour
{
    [SerializeField]
    string title;
    [SerializeField]
    int id;
    [SerializeField]
    Text countTxt;
    [SerializeField]
    RawImage itemImg;
    public int currentCount;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetValues(JSONNode node)
    {
        title = node["Title"].Value;
        // The count is shown with an "x" prefix, so 5 becomes "x5". The image is loaded from
        // Resources using the node's "Image" path.
        currentCount = node["Count"].AsInt;
        countTxt.text = "x" + currentCount.ToString();
        itemImg.texture = Resources.Load<Texture2D>(node["Image"].Value);
    }

    public string GetTitle()
    {
        return title;
    }

    public void Pick()
    {
        FactionInventory.Instance.ChooseItem(this);
    }

    public void UseItem(int toReduce)
    {
    }
}
