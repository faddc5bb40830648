/*
 * Keeps one audio track per id as child objects. PushTrack returns the existing track for an id or
 * creates and initializes a new one. A static instance, set in Start, gives global access.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhoneMicController : MonoBehaviour {
    public PhoneMicTrack newTrack;
    List<PhoneMicTrack> tracks = new List<PhoneMicTrack>();
    static PhoneMicController instance;

    public static PhoneMicController GetInstance() { return instance; }

    void Start() {
        // Assigned in Start, so GetInstance returns null before this object starts, and a
        // later-starting controller replaces it.
        instance = this;
    }

    public PhoneMicTrack PushTrack(string id, AudioClip clip) {
        // For an id already present, the clip argument is ignored and the existing track is
        // returned as it is.
        PhoneMicTrack t = GetTrack(id);
        if (t == null) {
            PhoneMicTrack _t = Instantiate(newTrack, transform, false);
            _t.Init(id, clip);
            tracks.Add(_t);
            return _t;
        }
        return t;
    }

    public PhoneMicTrack GetTrack(string id) {
        // A linear search that returns the first track with a matching id, or null.
        foreach (PhoneMicTrack track in tracks) {
            if (track.id == id) {
                return track;
            }
        }

        return null;
    }
}
