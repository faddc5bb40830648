/*
 * Side panel listing a record's info JSON. Each top-level key becomes a heading, followed by one
 * row per element of its array, in order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using SimpleJSON;

public class XKeyscoreRecordSidebar : MonoBehaviour
{
    public CanvasFader fader;
    public Transform infoContainer;
    public XKeyscoreInfoTitle newTitle;
    public XKeyscoreInfo newInfo;

    private List<GameObject> infoObjects = new List<GameObject>();

    public void SetInfo(JSONNode info)
    {
        // The panel is hidden and emptied first, so rows from the previous record never mix with
        // the new ones.
        fader.Hide();

        ClearInfo();

        foreach(KeyValuePair<string, JSONNode> entry in info.AsObject)
        {
            XKeyscoreInfoTitle tmpTitle = Instantiate(newTitle, infoContainer);
            tmpTitle.SetTitle(entry.Key);
            // Clones are activated explicitly, so the templates themselves can stay inactive.
            tmpTitle.gameObject.SetActive(true);

            infoObjects.Add(tmpTitle.gameObject);

            // For example, a key "Aliases" holding ["a", "b"] yields one heading and two rows.
            foreach(JSONNode node in entry.Value.AsArray)
            {
                XKeyscoreInfo tmpInfo = Instantiate(newInfo, infoContainer);
                tmpInfo.SetTitle(node.Value);
                tmpInfo.gameObject.SetActive(true);

                infoObjects.Add(tmpInfo.gameObject);
            }
        }

        fader.FadeIn(0, 0);
    }

    public void ClearInfo()
    {
        // Rows are tracked only through infoObjects. The list is cleared so the next SetInfo
        // starts empty.
        foreach(GameObject obj in infoObjects)
        {
            Destroy(obj);
        }

        infoObjects.Clear();
    }
}
