/*
 * Record template that shows a remote image with a caption. SetImage hides the image and asks
 * MediaLoader to fetch it. The load callback sizes the frame to the image's aspect ratio, fades
 * the image in and moves the caption below the frame.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using RestSharp;

public class XKeyscoreImageTemplate : XKeyscoreRecordTemplate
{
    [Header("Image Settings")]
    public RectTransform frame;
    public RawImage image;
    public Text description;

    public void SetImage(string url)
    {
        image.GetComponent<CanvasFader>().Hide();
        MediaLoader.GetInstance().GetImage(url, OnImageLoaded, OnImageError, false);
    }

    public void SetDescription(string d)
    {
        // Null or empty input clears the caption.
        if(!string.IsNullOrEmpty(d))
        {
            description.text = d;
        }
        else
        {
            description.text = string.Empty;
        }
    }

    private void OnImageLoaded(Texture2D tex)
    {
        image.texture = tex;

        Vector2 imageSize = new Vector2(tex.width, tex.height);
        Debug.Log(imageSize);

        Vector2 frameSize = frame.sizeDelta;

        // Keeps the frame width and derives the height from the aspect ratio: a 400-wide frame
        // showing an 800x600 image becomes 300 high.
        frameSize.y = (frameSize.x * imageSize.y) / imageSize.x;
        Debug.Log(frameSize);

        frame.sizeDelta = frameSize;

        image.GetComponent<CanvasFader>().FadeIn(0, 0);

        // Puts the caption half the frame height plus 10 below its anchor, at y = -160 for a
        // 300-high frame.
        description.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -(frameSize.y / 2 + 10));
    }

    /// <summary>
    /// Load failures are only logged, and the image stays hidden.
    /// </summary>
    private void OnImageError(string e)
    {
        Debug.LogError(e);
    }

}
