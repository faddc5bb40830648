/*
 * Shows a theatre's description, four labelled statistics and an intro video reference in a panel
 * sized to its text. Show and Hide flicker the canvas group, and Hide deactivates the object once
 * its fade completes, so Show reactivates it first.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using DG.Tweening;

public class TheaterInfo : MonoBehaviour
{
    public CanvasGroup grp;
    public Text description;
    public VideoClip intro;
    public string introString;
    public Text theaterType;
    public Text realLifeInteractions;
    public Text missionDifficulty;
    public Text ambiance;
    public float offset;
    RectTransform rect;

    void Awake()
    {
        // Cached in Awake so that it is available before Start runs.
        rect = GetComponent<RectTransform>();
    }

    void Start()
    {
        grp.alpha = 0;
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void Show(float delay = 0.0f)
    {
        gameObject.SetActive(true);
        grp.DOKill();
        grp.DOFade(1, 0.05f).SetLoops(3, LoopType.Yoyo).SetDelay(delay);
        grp.interactable = true;
        grp.blocksRaycasts = true;
    }

    public void Hide()
    {
        grp.DOKill();
        grp.DOFade(0, 0.05f).SetLoops(3, LoopType.Yoyo).OnComplete(DisableObject);
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void QuickHide()
    {
        grp.DOKill();
        grp.alpha = 0;
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void DisableObject()
    {
        gameObject.SetActive(false);
    }

    public void SetDescription(string d)
    {
        description.text = d;
        // 410 units of fixed space are added to the text height: a 100-unit description gives a
        // 510-unit panel.
        float height = description.preferredHeight + 150 + 260;
        Vector2 s = rect.sizeDelta;
        s.y = height;
        rect.sizeDelta = s;

        Vector2 p = rect.anchoredPosition;
        // The panel moves down by offset plus half its height, for example to -offset - 255 for a
        // 510-unit panel.
        p.y = -offset - height / 2;
        rect.anchoredPosition = p;

        // Rebuilds the canvases now so that the new size and text layout apply this frame.
        Canvas.ForceUpdateCanvases();
    }

    public void SetVideo(VideoClip v)
    {
        intro = v;
    }

    public void SetVideo(string str)
    {
        introString = str;
    }

    public void ReplayVideo()
    {
        // A clip set through SetVideo(VideoClip) takes precedence over a string set through
        // SetVideo(string).
        if(intro != null)
        {
            TutorialController.GetInstance().PlayMovie(intro);
        } else if (introString != null)
        {
            TutorialController.GetInstance().PlayMovie(introString);
        }
    }

    public void SetStats(string t, string r, string d, string a)
    {
        theaterType.text = "THEATER TYPE: <b>" + t.ToUpper() + "</b>";
        realLifeInteractions.text = "REAL LIFE INERACTIONS: <b>" + r.ToUpper() + "</b>";
        missionDifficulty.text = "MISSION DIFFICULTY: <b>" + d.ToUpper() + "</b>";
        ambiance.text = "AMBIANCE: <b>" + a.ToUpper() + "</b>";
    }
}
