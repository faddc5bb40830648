/*
 * One note row that shows title and date from its record. A click opens the note in PhoneAppNotes
 * and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneNoteRow : MonoBehaviour {
    public Text title;
    public Text date;
    public PhoneAppNotes app;
    public AudioSource audioSrc;
    SimpleJSON.JSONNode data;

    public void SetData(SimpleJSON.JSONNode d) {
        data = d;
        title.text = data["title"].Value;
        date.text = data["date"].Value;
    }

    public void OnClick() {
        app.ShowNote(data);
        audioSrc.Play();
    }
}
