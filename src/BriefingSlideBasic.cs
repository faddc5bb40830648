/*
 * Slide built from a background image and a text image, both fetched asynchronously. It marks
 * itself ready only after both callbacks have run, in either order.
 */
using UnityEngine;
using UnityEngine.UI;


public class BriefingSlideBasic : BriefingSlide {
    public RawImage backgroundLayer;
    public RawImage textLayer;
    bool bgReady = false;
    bool textReady = false;

    public void SetBackground(string bg) {
        MediaLoader.GetInstance().GetImage(bg, OnBackgroundLoaded, null, true);
    }

    public void OnBackgroundLoaded(Texture2D spr) {
        backgroundLayer.texture = spr;
        bgReady = true;
        CheckReady();
    }

    public void SetText(string txt) {
        MediaLoader.GetInstance().GetImage(txt, OnTextLoaded, null, true);
    }

    public void OnTextLoaded(Texture2D spr) {
        textLayer.texture = spr;
        textReady = true;
        CheckReady();
    }

    /// <summary>
    /// Both load callbacks call this check, so whichever finishes last sets isReady.
    /// </summary>
    private void CheckReady() {
        if (bgReady && textReady) {
            isReady = true;
        }
    }
}
