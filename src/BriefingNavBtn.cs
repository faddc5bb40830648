/*
 * Navigation button for one briefing slide. It stays dimmed while locked and shows a play pulse
 * once ready. When clicked while unlocked and inactive, it asks BriefingDocument to play its
 * slide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BriefingNavBtn : MonoBehaviour {
    public CanvasGroup container;
    public Pulse playBtn;
    public CanvasGroup highlight;
    public BriefingSlide slide;
    public Text slideIndex;
    public bool isActive;
    public bool isLocked;
    public bool isPlayed;

    public void OnMouseOver() {
        // Hover feedback applies only to unlocked, inactive buttons, and fades the highlight to
        // 0.4.
        if (!isLocked && !isActive) {
            highlight.DOKill();
            highlight.DOFade(0.4f, 0.2f);
        }
    }

    public void OnMouseLeave() {
        if (!isLocked && !isActive) {
            highlight.DOKill();
            highlight.DOFade(0f, 0.2f);
        }
    }

    public void OnClick() {
        if (!isLocked && !isActive) {
            BriefingDocument.GetInstance().PlaySlide(this);
        }
    }

    public void SetReady() {
        isLocked = false;
        // Once a slide has been played, its button no longer shows the play pulse.
        if (!isPlayed) {
            playBtn.Show();
        }
    }

    public void Activate() {
        isActive = true;
        isLocked = false;
        playBtn.Hide();
        isPlayed = true;
        container.DOKill();
        container.DOFade(1f, 0.5f);
        highlight.DOKill();
        highlight.DOFade(1f, 0.5f);
    }

    public void Deactivate() {
        isActive = false;

        highlight.DOKill();
        highlight.DOFade(0f, 0.5f);
    }

    public void Lock() {
        isLocked = true;
        // Dims the whole button to 20% opacity; Activate fades it back to full.
        container.alpha = 0.2f;
        highlight.alpha = 0f;
        playBtn.Hide();
    }
}
