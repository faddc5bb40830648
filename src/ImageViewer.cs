/*
 * Viewer window that fits an image to the screen height and sizes its own rectangle around it.
 */
using DarkTonic.MasterAudio;
using SimpleJSON;
using UnityEngine;

public class ImageViewer : AppViewer
{

    public ImageViewer()
    {
    }

    /// <summary>
    /// Caps the height at 0.8 of the screen height times the scale factor and scales the width to
    /// keep the ratio. For example, with a cap of 800, 1000x1600 becomes 500x800; the window then
    /// adds 30 to the width and 165 to the height.
    /// </summary>
    public void SetSize(Vector2 size)
    {
        Vector2 s = size;
        float maxY = Screen.height * 0.8f * GameController.GetInstance().scaleFactor;
        if(s.y > maxY)
        {
            s.x = (maxY * s.x)/s.y;
            s.y = maxY;
        }

        viewer.interactiveImage.hardSize = s;
        s.x += 30;
        s.y += 165;
        this.GetComponent<RectTransform>().sizeDelta = s;
    }
}
