/*
 * Base for record templates, which show and hide through the shared CanvasFader.
 */
using UnityEngine;

using SimpleJSON;

public class XKeyscoreRecordTemplate : MonoBehaviour
{
    [Header("Generic Settings")]
    public CanvasFader fader;

    public void Show()
    {
        fader.FadeIn();
    }

    public void Hide()
    {
        fader.Hide();
    }
}
