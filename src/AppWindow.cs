/*
 * Window chrome for an app. It tracks focus and visibility, fades its CanvasGroup with DOTween,
 * drags within the app container and mirrors its state on a viewport thumbnail. SetFocus, FadeOut
 * and Hide broadcast messages to the window's children so terminals can take or drop keyboard
 * focus. AppTerminal reads hasFocus and isVisible before it accepts keystrokes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class AppWindow : MonoBehaviour {
  [Header("Window Components")]
  public CanvasGroup grp;
  public RawImage titleBar;
  public RawImage icon;
  public RawImage background;
  public Text title;
  public int viewportId;
  public ViewportThumbnail thumb;
  public WindowFrame frame;
  public Flash activeBg;
  public AudioSource audioSrc;
  public bool hasFocus = false;
  public bool isVisible = false;
  public bool completeFade = false;

  /// <summary>
  /// Reference-width ratio set by StartDrag and reused by Drag, so StartDrag has to run first in
  /// each drag.
  /// </summary>
  private float scaleFactor;
  /// <summary>
  /// Last dragged position, copied to the thumbnail every frame; ResetPos sets it back to zero.
  /// </summary>
  private Vector2 pos;
  private Vector2 offset;
  private RectTransform rect;

  void Awake() {
    this.rect = this.GetComponent<RectTransform>();
  }

  void Start() {
    // Set default state
    this.RefreshTheme(GameController.GetInstance().theme);
    this.rect.anchoredPosition = this.ClampPosition(this.rect.anchoredPosition);
  }

  void Update() {
    if (this.thumb != null) {
      this.thumb.SetPosition(this.pos);
    }

    //Prevent Apps from being visible if the arcade screen is open
    if (ARController.GetInstance().activeView != null){
      this.isVisible = false;
    }
  }

  public void ResetPos() {
    this.pos = Vector2.zero;
  }

  /// <summary>
  /// Ignored while the screen is locked. The focus sound plays only when the window was not already
  /// focused. AppManager.FadeApps runs before this window's FadeIn, so this window's fade-in and
  /// hasFocus are applied after it.
  /// </summary>
  public void SetFocus() {
    if (!ScreenLocker.GetInstance().isScreenLocked) {
      // Show only if not already active
      if (!this.hasFocus && this.audioSrc != null) {
        this.audioSrc.Play();
      }

      AppManager.GetInstance().FadeApps();
      // Moving to the last sibling draws this window above the others under the same parent.
      if (this.rect) { this.rect.SetAsLastSibling(); }

      this.FadeIn();
      if (this.thumb != null) { 
        this.thumb.GetComponent<RectTransform>().SetAsLastSibling();
        this.thumb.FadeIn();
        this.thumb.RemovePulse();
      }

      this.activeBg.StopFlash(true);

      // Toggle components
      if (this.grp) {
        this.grp.interactable = true;
        this.grp.blocksRaycasts = true;
      }

      this.gameObject.BroadcastMessage("FocusTerminal", SendMessageOptions.DontRequireReceiver);
      this.gameObject.BroadcastMessage("SetWindowActive", SendMessageOptions.DontRequireReceiver);
    }
  }

  /// <summary>
  /// Horizontally a window may pass either container edge by a quarter of its width. Vertically it
  /// may go a quarter below the bottom, but its top half must stay inside. Example: a 1920x1080
  /// container and an 800x600 window give x in [-1160, 1160] and y in [-690, 240].
  /// </summary>
  public Vector2 ClampPosition(Vector2 p) {
    Vector2 s = AppManager.GetInstance().containerSize;
    Vector2 r = this.rect.sizeDelta;

    float x = Mathf.Clamp(p.x,(-s.x / 2) - (r.x/4),  (s.x / 2) + (r.x/4));
    float y = Mathf.Clamp(p.y,(-s.y / 2) - (r.y/4),  (s.y / 2) - (r.y/2));

    return new Vector2(x, y);
  }

  /// <summary>
  /// Converts the mouse to centre-origin coordinates scaled to a 2560-wide reference. It stores the
  /// grab offset between that point and the anchored position, divided back to screen units.
  /// Example: on a 1280-wide screen scaleFactor is 2.
  /// </summary>
  public void StartDrag() {
    this.scaleFactor = 2560f / Screen.width;

    Vector2 pos = Input.mousePosition;
    pos.x -= Screen.width / 2;
    pos.y -= Screen.height / 2;
    pos *= this.scaleFactor;

    this.offset = this.rect.anchoredPosition;
    this.offset.x -= pos.x;
    this.offset.y -= pos.y;
    this.offset /= this.scaleFactor;
  }

  /// <summary>
  /// Reverses StartDrag: (mouse - half screen + offset) * scaleFactor equals the scaled mouse plus
  /// the original grab offset, so the grabbed point stays under the cursor before clamping.
  /// </summary>
  public void Drag() {
    this.pos = Input.mousePosition;
    this.pos.x -= Screen.width / 2 - this.offset.x;
    this.pos.y -= Screen.height / 2 - this.offset.y;
    this.pos *= this.scaleFactor;

    this.rect.anchoredPosition = this.ClampPosition(this.pos);
  }

  /// <summary>
  /// When dropped over a viewport, components on this object that handle SwitchViewport receive it;
  /// otherwise nothing happens.
  /// </summary>
  public void StopDrag() {
    Viewport vp = AppManager.GetInstance().GetHoveringViewport();
    if (vp != null) {
      this.gameObject.SendMessage("SwitchViewport", vp, SendMessageOptions.DontRequireReceiver);
    }
  }

  /// <summary>
  /// Kills any running fade before starting a new one so two tweens do not both drive alpha.
  /// Unfocused windows stay half visible unless completeFade is set.
  /// </summary>
  public void FadeOut() {
    this.isVisible = false;
    if (this.grp) {
      DOTween.Kill(this.grp);
      if (!this.completeFade) {
        this.grp.DOFade(0.5f, 0.2f);
      }
      else {
        this.grp.DOFade(0f, 0.2f);
      }
    }
    this.hasFocus = false;

    if (this.thumb != null) {
      this.thumb.FadeOut();
    }

    this.gameObject.BroadcastMessage("RemoveFocusTerminal", SendMessageOptions.DontRequireReceiver);
    this.gameObject.BroadcastMessage("SetWindowInactive", SendMessageOptions.DontRequireReceiver);
  }

  public void FadeIn() {
    this.isVisible = true;

    if (this.grp) {
      DOTween.Kill(this.grp);
      this.grp.DOFade(1.0f, 0.2f);
    }
    this.hasFocus = true;
  }

  /// <summary>
  /// Restores a hidden window to the state its hasFocus flag implies; Hide leaves hasFocus
  /// unchanged, so focus survives a Hide and Show pair.
  /// </summary>
  public void Show() {
    if (this.hasFocus) {
      this.FadeIn();
    }
    else {
      this.FadeOut();
    }

    if (this.grp) {
      this.grp.interactable = true;
      this.grp.blocksRaycasts = true;
    }

    if (this.thumb != null) {
      this.thumb.grp.alpha = 1f;
    }
  }

  public void Hide() {
    this.isVisible = false;

    if (this.grp) {
      this.grp.alpha = 0.0f;
      this.grp.interactable = false;
      this.grp.blocksRaycasts = false;
    }

    if (this.thumb != null) {
      this.thumb.grp.alpha = 0.5f;
    }

    this.gameObject.BroadcastMessage("RemoveFocusTerminal", SendMessageOptions.DontRequireReceiver);
    this.gameObject.BroadcastMessage("SetWindowInactive", SendMessageOptions.DontRequireReceiver);
  }

  /// <summary>
  /// Signals finished work only for a window with a thumbnail that is unfocused or hidden; SetFocus
  /// clears the flash and the pulse.
  /// </summary>
  public void OnProcessComplete() {
    if (this.thumb != null) {
      if (!this.hasFocus || !this.isVisible) {
        this.activeBg.StartFlash();
        this.thumb.AddPulse();
      }
    }
  }

  public void RefreshTheme(Theme t) {
    if (t != null) {
      this.background.color = t.windowColor;
      this.titleBar.color = t.windowColor;
      if (this.thumb != null) {
        this.thumb.GetComponent<RawImage>().color = t.baseColor;
        this.thumb.icon.color = t.baseColor;
      }
      this.activeBg.GetComponent<RawImage>().color = t.altColor;
    }
  }
}
