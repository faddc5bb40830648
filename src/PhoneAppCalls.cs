/*
 * Lists call records from a JSON array as rows under a container, and each row calls back into
 * ReadVoicemail when it has a voicemail. ReadVoicemail fills the sidebar, slides it in and asks
 * MediaLoader for the audio. On success, PlayVoicemail starts the clip, and Update advances the
 * progress fill until the audio source stops. Back stops the audio and slides the sidebar out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhoneAppCalls : PhoneAppBase {
    public Transform container;
    public PhoneCallRow callObj;
    public RectTransform sidebar;
    public Text contactName;
    public Text contactOrganization;
    public AudioClip voicemail;
    public AudioSource audioSrc;
    public Text timer;
    public Image progress;
    float duration;
    float time;
    bool voicemailPlaying;
    /// <summary>
    /// Off-screen and on-screen anchored positions; every sidebar slide tweens between these over
    /// 0.2 seconds.
    /// </summary>
    Vector2 hiddenPos = new Vector2(160f, -40f);
    Vector2 activePos = new Vector2(-160f, -40f);

    void Start() {
        sidebar.anchoredPosition = hiddenPos;
        progress.fillAmount = 0f;
    }

    void Update() {
        if (voicemailPlaying) {
            time += Time.deltaTime;
            // Progress is elapsed over clip length, so 3 seconds into a 12-second clip gives a
            // fill of 0.25.
            progress.fillAmount = time / duration;

            // Playback state resets once the source stops, whether the clip ended or Back stopped
            // it; the fill keeps its last value.
            if (!audioSrc.isPlaying) {
                voicemailPlaying = false;
                duration = 0f;
                time = 0f;
            }
        }
    }

    public void SetCalls(SimpleJSON.JSONNode data) {
        // An empty array hides this app's launcher and creates no rows.
        if (data.AsArray.Count == 0) {
            launcher.Hide();
            return;
        }

        foreach (SimpleJSON.JSONNode row in data.AsArray) {
            PhoneCallRow cRow = Instantiate(callObj);
            cRow.transform.SetParent(container, false);
            cRow.app = this;
            cRow.SetData(row);
        }
    }

    public void ReadVoicemail(SimpleJSON.JSONNode data) {
        if (!string.IsNullOrEmpty(data["voicemail"].Value)) {
            sidebar.transform.SetAsLastSibling();
            contactName.text = data["name"].Value;
            contactOrganization.text = data["phoneNumber"].Value;

            // Killing the running tween first keeps a quick reopen from fighting a slide still in
            // progress.
            sidebar.DOKill();
            sidebar.DOAnchorPos(activePos, 0.2f).SetEase(Ease.InOutQuad);

            // The audio arrives asynchronously; PlayVoicemail runs on success and OnVoicemailError
            // otherwise.
            MediaLoader.GetInstance().GetAudio(data["voicemail"].Value, PlayVoicemail, OnVoicemailError);
        }
    }

    public void OnVoicemailError(string e) {

    }

    public void PlayVoicemail(AudioClip c) {
        voicemailPlaying = true;
        audioSrc.clip = c;
        audioSrc.Play();
        duration = c.length;
    }

    public void Back() {
        audioSrc.Stop();

        sidebar.DOKill();
        sidebar.DOAnchorPos(hiddenPos, 0.2f).SetEase(Ease.InOutQuad);
    }
}
