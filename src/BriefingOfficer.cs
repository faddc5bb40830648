/*
 * Plays slide narration through an AudioSource and shows a waveform and a status icon while the
 * clip plays. Speak stops any current clip before starting the new one. Update checks the source
 * every frame and calls StopSpeak when playback ends, which switches the icon to replay.
 */
using UnityEngine;
using UnityEngine.UI;

public class BriefingOfficer : MonoBehaviour {
    public CanvasFader canvasFader;
    public Text officerName;
    public Text missionUID;
    public Image officerPhoto;
    public AudioSource audioSrc;
    public CanvasFader waveform;
    public Sprite iconSpeak;
    public Sprite iconReplay;
    public Image status;
    bool isSpeaking = false;

    void Update() {
        if (isSpeaking && !audioSrc.isPlaying) {
            StopSpeak();
        }
    }

    public void Show(float delay = 0f) {
        canvasFader.GlitchIn(delay);
    }

    public void Hide() {
        canvasFader.GlitchOut(0f);
    }

    public void Replay() {
        // Replays the last clip, but only when nothing is currently speaking.
        if (!isSpeaking && audioSrc.clip != null) {
            Speak(audioSrc.clip);
        }
    }

    public void Speak(AudioClip clip) {
        StopSpeak();
        isSpeaking = true;
        waveform.GlitchIn(0f);
        audioSrc.clip = clip;
        audioSrc.Play();
        status.sprite = iconSpeak;
        status.GetComponent<Flash>().StartFlash();
    }

    public void StopSpeak() {
        waveform.GlitchOut(0f);
        audioSrc.Stop();
        // The icon switches to replay only if a clip was actually speaking, so the StopSpeak call
        // at the start of Speak leaves it unchanged.
        if (isSpeaking) {
            status.sprite = iconReplay;
            status.GetComponent<Flash>().StopFlash(true);
        }
        isSpeaking = false;
    }

    public void SetOfficer(string o) {
        officerName.text = o.ToUpper();
    }

    public void SetOfficerImage(Sprite o) {
        officerPhoto.sprite = o;
    }

    public void SetMissionId(string m) {
        missionUID.text = m;
    }
}
