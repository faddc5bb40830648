/*
 * Base slide with a fading CanvasGroup, an optional narration clip loaded through MediaLoader, and
 * a size that keeps a fixed aspect ratio.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BriefingSlide : MonoBehaviour {
    public CanvasGroup grp;
    public AudioClip narration;
    public bool hasLoaded;
    public float animationSpeed = 0.5f;
    public Vector3 animScale = new Vector3(1.1f, 1.1f, 1f);
    Vector3 defaultScale = new Vector3(1f, 1f, 1f);
    public bool isReady = false;

    void Start() {
        grp.alpha = 0f;
    }

    public void SetAudio(string clip) {
        // If the clip name is empty, narration stays unset.
        if (!string.IsNullOrEmpty(clip)) {
            MediaLoader.GetInstance().GetAudio(clip, OnAudioLoaded, null);
        }
    }

    public void OnAudioLoaded(AudioClip clip) {
        narration = clip;
    }

    public void SetSize(Vector2 size) {
        Vector2 ratio = new Vector2(2339f, 920f);
        // Only areas taller than 920 are widened to the 2339:920 ratio, so a height of 1000 gives
        // a width of about 2542. Shorter areas keep the size they were given.
        if (size.y > ratio.y) {
            size.x = size.y * ratio.x / ratio.y;
        }
        GetComponent<RectTransform>().sizeDelta = size;
    }

    public void Show() {
        grp.DOKill();
        grp.DOFade(1, animationSpeed);
        // The slide starts slightly enlarged and eases back to normal scale while it fades in.
        transform.localScale = animScale;
        transform.DOKill();
        transform.DOScale(defaultScale, animationSpeed).SetEase(Ease.OutQuad);
    }

    public void Hide() {
        grp.DOKill();
        grp.DOFade(0, animationSpeed);
    }
}
