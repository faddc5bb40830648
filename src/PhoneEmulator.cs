/*
 * Root of the phone UI. It fades the whole canvas group, reveals the home button on Activate and
 * plays UI clips by index. It also shows flashing error text and tints the header while processing
 * runs. BackHome closes every app in the apps list. Theme colors set the active color, and the
 * header's starting color is kept so StopProcessing can restore it.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class PhoneEmulator : MonoBehaviour {
    public CanvasGroup grp;
    public PhoneHeader header;
    public PhoneScreenLoading loading;
    public PhoneScreenHome home;
    public List<PhoneApp> apps;
    public CanvasGroup homeBtn;
    public RawImage btnIcon;
    public RawImage btnGlow;
    public AudioSource audioSrc;
    public List<AudioClip> clips;
    public Text errorMsg;
    public Flash error;
    public Color activeColor;
    Color headerColor;
    
    // Apps
    public PhoneAppSettings settings;
    public PhoneAppContact contacts;
    public PhoneAppNotes notes;
    public PhoneAppCalls calls;
    public PhoneAppMessage messages;
    public PhoneAppEmails emails;
    public PhoneAppKeyless keyless;
    bool isProcessing;

    void Start() {
        grp.alpha = 0f;
        // Captured before any StartProcessing recolors the header; StopProcessing restores it.
        headerColor = header.bg.color;
        // The home button stays invisible and unclickable until Activate runs.
        homeBtn.alpha = 0f;
        homeBtn.interactable = false;
        homeBtn.blocksRaycasts = false;
        // The phone waits 0.2 seconds and then fades in over 0.8 seconds.
        FadeIn(0.2f);
        RefreshTheme(GameController.GetInstance().theme);
    }
    public void PlayClip(int i) {
        // Indexes past the end of clips are ignored, so no sound plays.
        if (i < clips.Count && clips != null) {
            audioSrc.clip = clips[i];
            audioSrc.Play();
        }
    }

    public void Activate() {
        homeBtn.DOKill();
        homeBtn.DOFade(1f, .2f);
        homeBtn.interactable = true;
        homeBtn.blocksRaycasts = true;
    }

    public void FadeIn(float delay = 0f) {
        grp.DOKill();
        grp.DOFade(1f, .8f).SetDelay(delay);
    }

    public void FadeOut(float delay = 0f) {
        grp.DOKill();
        grp.DOFade(0f, .8f).SetDelay(delay);
    }

    public void SetError(string msg) {
        errorMsg.text = msg;
        error.StartFlash();
    }

    public void BackHome() {
        foreach (PhoneApp app in apps) {
            app.CloseApp();
        }

        // Plays the clip at index 3 after every app has closed.
        PlayClip(3);
    }

    public void StartProcessing() {
        isProcessing = true;
        header.bg.color = activeColor;
        header.header.StartFlash();
    }

    public void StopProcessing() {
        isProcessing = false;
        header.bg.color = headerColor;
        header.header.StopFlash(true);
    }

    /// <summary>
    /// The theme's base color replaces activeColor and tints the home button icon and glow.
    /// </summary>
    public void RefreshTheme(Theme t) {
        activeColor = t.baseColor;
        btnIcon.color = activeColor;
        btnGlow.color = activeColor;
        errorMsg.color = t.errorColor;

        // While processing, the header picks up the new color at once; otherwise the next
        // StartProcessing uses it.
        if (isProcessing) {
            header.bg.color = activeColor;
        }
    }
}
