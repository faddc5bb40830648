/*
 * Shows one archive record as a list row. SetData fills the title and icon and stores the type and
 * url that OnClick reads later. AnimIn slides the row in from the left, and the mouse handlers
 * tween the background alpha between a hover level and a resting level.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

public class ArchiveItem : MonoBehaviour
{
    public Text title;
    public Image icon;
    public SpriteDictionary icons;
    public CanvasGroup background;

    string type;
    string url;

    public void SetData(JSONNode d)
    {
        // For archive "3" and id "12", the title reads "TBW.3.12".
        title.text = "TBW." + d["archive"].Value + "." + d["id"].Value;

        url = d["url"].Value;
        type = d["type"].Value;

        // The type string also picks the sprite; when the dictionary has no sprite for it, the
        // prefab's own sprite stays.
        Sprite icon = icons.GetSprite(d["type"].Value);

        if (icon != null)
        {
            this.icon.sprite = icon;
        }
    }

    public void AnimIn(float delay = 0)
    {
        RectTransform rect = GetComponent<RectTransform>();

        Vector2 finalPos = rect.anchoredPosition;
        Vector2 initialPos = finalPos;
        // The row starts 730 units left of its laid-out spot and tweens back over 0.5 s. DOKill
        // stops an earlier slide first.
        initialPos.x -= 730f;
        rect.anchoredPosition = initialPos;

        rect.DOKill();
        rect.DOAnchorPos(finalPos, 0.5f).SetEase(Ease.InOutQuint).SetDelay(delay);
    }

    public void SetPosition(Vector2 pos)
    {
        GetComponent<RectTransform>().anchoredPosition = pos;
    }

    public void OnMouseOver()
    {
        background.DOKill();
        background.DOFade(0.2f, 0.2f);

        // Play sound
        if(GetComponent<AudioSource>() != null)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    public void OnMouseLeave()
    {
        background.DOKill();
        background.DOFade(0.1f, 0.2f);
    }

    public void OnClick()
    {
        // Types must match exactly, and at most one branch runs. An unknown type, or a row with no
        // stored type or url, does nothing. For youtube and vimeo, the url is appended as a path
        // after the site address.
        if(!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(url))
        {
            if (type == "picture")
            {
                AppManager.GetInstance().OpenImage(url);
            }
            if (type == "pdf")
            {
                Application.OpenURL(url);
            }
            if (type == "audio")
            {
                AppManager.GetInstance().OpenAudio(url, null);
            }
            if (type == "youtube")
            {
                Application.OpenURL("http://youtube.com/" + url);
            }
            if (type == "vimeo")
            {
                Application.OpenURL("http://vimeo.com/" + url);
            }
            if (type == "video")
            {
                TutorialController.GetInstance().PlayMovie(url);
            }
        }
    }
}
