/*
 * Wraps an audio source with play, mute and completion state. Muting works through volume alone,
 * so playback keeps running.
 */
using UnityEngine;

public class PhoneMicTrack : MonoBehaviour {
    public string id;
    public AudioSource audioSrc;
    public bool muted, started, completed;
    
    void Update() {
        // Completed turns true once the source stops after starting and stays true; StartTrack
        // does not clear it.
        if (started && !audioSrc.isPlaying && !completed) {
            completed = true;
        }
    }

    public void Init(string i, AudioClip c) {
        id = i;
        audioSrc.clip = c;
    }

    public void StartTrack() {
        started = true;
        muted = false;
        audioSrc.volume = 1f;
        audioSrc.Play();
    }

    /// <summary>
    /// Playback continues silently, so after Unmute the track is still in step with the time that
    /// has passed.
    /// </summary>
    public void Mute() {
        muted = true;
        audioSrc.volume = 0f;
    }

    public void Unmute() {
        muted = false;
        audioSrc.volume = 1f;
    }
}
