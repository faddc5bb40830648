/*
 * Lets a UI image be zoomed with the mouse wheel and panned by dragging, with the pan kept inside
 * the image's bounds. Zoom scales this object's own transform, while panning moves the content
 * rect, so every scale change calls ClampPosition to fit the pan to the new zoom. ClampPosition
 * depends on imageSize from SetImage and viewportSize measured in Start. Drag handlers share
 * dragStart and startPos, so OnDragStart has to run before OnDrag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InteractiveImage : MonoBehaviour
{
    public float defaultScale, maxScale, minScale;
    public RectTransform content;
    public RawImage img;
    public bool isEnabled;

    public float scale = 1;

    public bool isHover;

    public Transform frame;

    public AudioSource audioSrc;

    public AudioClip zoomAudio;

    public AudioClip dragAudio;

    public Vector2 hardSize;

    /// <summary>
    /// pos is the pan offset that ClampPosition writes to content; startPos and dragStart hold the
    /// state captured when a drag begins.
    /// </summary>
    Vector2 pos = new Vector2(0, 0), startPos, dragStart, dragPos;

    Vector2 imageSize, viewportSize;

    void Start()
    {
        ResetScale();
        viewportSize = new Vector2(GetComponent<RectTransform>().rect.width, GetComponent<RectTransform>().rect.height);
    }

    private void Update()
    {
        // Wheel input only zooms while enabled and hovered; a positive axis value zooms in and a
        // negative one zooms out.
        if (isEnabled && isHover)
        {
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                ScaleUp();
            }
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                ScaleDown();
            }
        }
    }

    public void ResetScale()
    {
        scale = defaultScale;
        DOTween.Kill(transform);
        transform.localScale = new Vector3(scale, scale, scale);
        content.anchoredPosition = Vector3.zero;


        ClampPosition();
    }

    /// <summary>
    /// Each factor step adds 0.1. For example, at 1.95 with a maxScale of 2, the result of 2.05 is
    /// clamped to 2 and no sound plays. Factors above 1 tween over 0.2 seconds, and a single step
    /// applies at once.
    /// </summary>
    public void ScaleUp(int factor = 1)
    {
        scale += 0.1f * factor;
        if (scale > maxScale)
        {
            scale = maxScale;
        }
        else
        {

            audioSrc.clip = zoomAudio;
            audioSrc.volume = 0.2f;
            audioSrc.Play();
        }
        if (factor > 1)
        {
            // Running tweens are stopped first so a new zoom replaces an unfinished one instead of
            // racing it.
            DOTween.Kill(transform);
            transform.DOScale(new Vector3(scale, scale, scale), 0.2f).SetEase(Ease.InOutQuad);
        }
        else
        {
            transform.localScale = new Vector3(scale, scale, scale);
        }

        ClampPosition();
    }

    public void ScaleDown(int factor = 1)
    {
        scale -= 0.1f * factor;
        if (scale < minScale)
        {
            scale = minScale;
        }
        else
        {
            audioSrc.clip = zoomAudio;
            audioSrc.volume = 0.2f;
            audioSrc.Play();
        }
        if (factor > 1)
        {
            DOTween.Kill(transform);
            transform.DOScale(new Vector3(scale, scale, scale), 0.2f).SetEase(Ease.InOutQuad);
        }
        else
        {
            transform.localScale = new Vector3(scale, scale, scale);
        }

        ClampPosition();
    }

    public void OnDragStart()
    {
        dragStart = Input.mousePosition;
        startPos = content.anchoredPosition;
        DOTween.Kill(frame);
        frame.DOScale(new Vector3(1.05f, 1.05f, 1.05f), 0.2f).SetEase(Ease.InOutBack);
    }

    public void OnDragEnd()
    {
        DOTween.Kill(frame);
        frame.DOScale(Vector3.one, 0.2f).SetEase(Ease.InOutBack);
    }

    public void OnDrag()
    {
        dragPos = Input.mousePosition;
        // The mouse delta is divided by scale because the content is panned inside the scaled
        // transform. For example, a 100 px move with a scaleFactor of 1 at scale 2 moves the
        // content by 50.
        pos.x = startPos.x + (dragPos.x - dragStart.x) * GameController.GetInstance().scaleFactor / scale;
        pos.y = startPos.y + (dragPos.y - dragStart.y) * GameController.GetInstance().scaleFactor / scale;
        ClampPosition();
    }

    public void ClampPosition()
    {
        var size = imageSize * scale;
        // The bound is half the scaled image minus half the viewport, converted back to unscaled
        // units. For example, an image of 1000×800 in a 500×400 viewport at scale 2 gives xb =
        // (1000 − 250) / 2 = 375 and yb = 300.
        var xb = ((size.x / 2) - (viewportSize.x / 2)) / scale;
        var yb = ((size.y / 2) - (viewportSize.y / 2)) / scale;
        if (pos.x > xb)
        {
            pos.x = xb;
        }
        if (pos.x < -xb)
        {
            pos.x = -xb;
        }
        if (pos.y > yb)
        {
            pos.y = yb;
        }
        if (pos.y < -yb)
        {
            pos.y = -yb;
        }

        content.anchoredPosition = pos;
    }

    public void OnMouseOver()
    {
        isHover = true;
    }

    public void OnMouseLeave()
    {
        isHover = false;
    }

    public void SetImage(Texture2D i)
    {
        img.texture = i;
        // hardSize overrides the texture's own size only when both components are positive.
        if (hardSize.x > 0 && hardSize.y > 0)
        {
            imageSize = hardSize;
        }
        else
        {
            imageSize = new Vector2(i.width, i.height);
        }
        img.GetComponent<RectTransform>().sizeDelta = imageSize;
    }
}
