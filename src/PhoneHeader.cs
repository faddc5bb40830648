/*
 * Status bar that fades in, shows the provider name, and redraws the clock from the system time
 * whenever the minute changes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhoneHeader : MonoBehaviour {
    public CanvasGroup grp;
    public Flash header;
    public Text provider;
    public Text time;
    public RawImage bg;
    public RawImage wifi;
    public RawImage bluetooth;
    public RawImage signal;
    public RawImage battery;
    /// <summary>
    /// Starts as DateTime's default value, whose minute is 0, so the clock is first drawn on the
    /// first frame whose minute differs from 0.
    /// </summary>
    System.DateTime phoneTime;

    void Start() {
        grp.alpha = 0f;
    }

    void Update() {
        System.DateTime d = System.DateTime.Now;
        if (d.Minute != phoneTime.Minute) {
            phoneTime = d;
            // The hour is unpadded and the minute padded to two digits, so 9:05 shows as "9:05"
            // and 14:30 as "14:30".
            time.text = d.Hour + ":" + d.Minute.ToString("00");
        }
    }

    public void FadeIn(float delay = 0f) {
        grp.DOKill();
        grp.DOFade(1f, .2f).SetDelay(delay);
    }

    public void SetProvider(string p) {
        provider.text = p;
    }
}
