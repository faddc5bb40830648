/*
 * Heading row in the record sidebar, set through SetTitle.
 */
using UnityEngine;
using UnityEngine.UI;

public class XKeyscoreInfoTitle : MonoBehaviour
{
    public Text title;

    public void SetTitle(string t)
    {
        title.text = t;
    }
}
