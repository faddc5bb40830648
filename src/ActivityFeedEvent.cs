/*
 * One activity-feed entry pops in from zero scale over 0.3 seconds and shows a sprite picked by
 * key from its icon list. It can be nudged sideways and faded in steps, then shrinks away and
 * destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class ActivityFeedEvent : MonoBehaviour
{
    public UnityEngine.UI.Image icon;

    public bool killed;

    public UnityEngine.CanvasGroup grp;

    public List<ActivityFeedIcon> icons;

    private UnityEngine.RectTransform rect;

    private UnityEngine.Vector2 pos;

    private bool alive = true;

    private void Awake()
    {
        rect = GetComponent<UnityEngine.RectTransform>();
    }

    void Start()
    {
        // Stops tweens already running on this transform so they don't fight the pop-in.
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, .3f).SetEase(Ease.OutBack);
    }

    public void SetType(string type)
    {
        foreach(ActivityFeedIcon k in icons)
        {
            // If several entries share a key, the last one wins, and no match keeps the current
            // sprite.
            if(k.key == type)
            {
                icon.sprite = k.sprite;
            }
        }
    }

    public void SetPosition(UnityEngine.Vector2 pos)
    {
        rect.anchoredPosition = pos;
    }

    public UnityEngine.Vector2 GetPosition()
    {
        return rect.anchoredPosition;
    }

    public void Move(float amplitude)
    {
        // anchoredPosition returns a struct copy, so x is changed on the field and written back.
        pos = rect.anchoredPosition;
        pos.x += amplitude;
        rect.anchoredPosition = pos;
    }

    public void Fade(float amplitude)
    {
        grp.alpha -= amplitude;
    }

    public void Kill()
    {
        // Repeated calls do nothing, so the shrink tween starts only once.
        if (alive)
        {
            alive = false;

            transform.DOKill();
            transform.DOScale(Vector3.zero, .3f).SetEase(Ease.InBack).OnComplete(OnKilledComplete);
        }
    }

    void OnKilledComplete()
    {
        // Set only after the shrink completes, just before the object is destroyed.
        killed = true;

        Destroy(gameObject);
    }
}

[System.Serializable]
public class ActivityFeedIcon
{
    public string key;
    public Sprite sprite;
}
