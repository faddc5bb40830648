/*
 * Draggable file node for the XKeyscore graph. It places itself at a random offset from its center
 * of gravity and stores a JSON record whose "type" field picks a FileType. It hands itself to
 * XkeyscoreView to be shown on click, or to be removed when dropped outside the graph. Trigger
 * enter and exit keep insideGraph current, and OnDragEnd reads it, so the last trigger event
 * before release decides whether the file stays. Hover and drag fade roundGrp between 0.1 and 0.3
 * alpha.
 */
using System;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;

using DG.Tweening;
using SimpleJSON;

public class XKeyscoreGraphFileNode : GraphNode
{
    [Header("File")]
    public MovieTexture video;
    public AudioClip fileAudio;

    public Text title;
    public string id;
    public string strTitle;
    public FileType type;

    public CanvasFader removeIcon;
    public CanvasGroup roundGrp;

    public AudioSource audioSrc;
    public AudioSource mouseEnterSrc;

    public AudioClip defaultSound;

    private JSONNode data;

    private bool insideGraph;

    public enum FileType
    {
        Image,
        Text,
        Audio,
        Video,
        Email,
        Transcript
    }

    override public void Start()
    {

        // Each axis is drawn between minRange/2 and maxRange/2, so with minRange 100 and maxRange
        // 300 each axis gets 50 to 150 added to the center's anchored position.
        Vector2 twigPos = new Vector2(
            UnityEngine.Random.Range(minRange/2f, maxRange/2f),
            UnityEngine.Random.Range(minRange/2f, maxRange/2f)
        );
        twigPos += centerOfGravity.GetComponent<RectTransform>().anchoredPosition;

        GetComponent<RectTransform>().anchoredPosition = twigPos;
    }

    public void OnClick()
    {
        // A click that ends a drag does not open the file.
        if(!dragging)
            XkeyscoreView.GetInstance().ShowFile(this);
    }

    /// <summary>
    /// Must be called before GetData, GetDataNode or GetInfo, since they read data without checking
    /// it for null.
    /// </summary>
    public void SetData(JSONNode d)
    {
        data = d;

        // Only image, email and transcript are mapped. Any other value, including a missing type,
        // falls back to Image.
        switch(data["type"].Value)
        {
            case "image":
                type = FileType.Image;
                break;
                
            case "email":
                type = FileType.Email;
                break;

            case "transcript":
                type = FileType.Transcript;
                break;

            default:
                type = FileType.Image;
                break;
        }
    }

    public string GetData(string key)
    {
        // A missing key gives an empty string rather than null.
        if(data[key] != null)
            return data[key].Value;
        return string.Empty;
    }

    public JSONNode GetDataNode(string key)
    {
        if(data[key] != null)
            return data[key];
        return null;
    }

    public JSONNode GetInfo()
    {
        return data["info"];
    }

    public virtual void OnDragEnd()
    {
        base.OnDragEnd();
        
        // Any running hover fade is killed first, so it cannot override the fade back to the
        // resting 0.1 alpha.
        DOTween.Kill(roundGrp, false);
        roundGrp.DOFade(0.1f, 0.4f);

        // insideGraph starts false, so a file that never entered a graph trigger is removed when
        // dropped.
        if(!insideGraph)
        {
            XkeyscoreView.GetInstance().RemoveFile(this);
            XkeyscoreView.GetInstance().graphHover.FadeOut();
        } 
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Any 2D collider counts here, because other is not checked.
        insideGraph = true;

        XkeyscoreView.GetInstance().graphHover.FadeOut();
        removeIcon.FadeOut();
    }

    void OnTriggerExit2D(Collider2D other)
    {
        insideGraph = false;

        XkeyscoreView.GetInstance().graphHover.FadeIn(0, 0);
        removeIcon.FadeIn(0, 0);
    }

    public virtual void OnMouseOver()
    {
        // Kills any fade in progress even during a drag, but only brightens and plays the hover
        // sound when no node is being dragged.
        DOTween.Kill(roundGrp, false);
        if (!XkeyscoreView.GetInstance().isAnyNodeDragging())
        {
            roundGrp.DOFade(0.3f, 0.4f);

            mouseEnterSrc.Play();
        }


    }

    public virtual void OnMouseExit()
    {
        if (!XkeyscoreView.GetInstance().isAnyNodeDragging())
        {
            DOTween.Kill(roundGrp, false);
            roundGrp.DOFade(0.1f, 0.4f);
        }
    }
}
