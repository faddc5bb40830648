/*
 * One email row that shows subject and date from its stored record. A click opens the record in
 * PhoneAppEmails and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneEmailRow : MonoBehaviour {
    public Text title;
    public Text date;
    public Text from;
    public PhoneAppEmails app;
    public AudioSource audioSrc;
    SimpleJSON.JSONNode data;

    public void SetData(SimpleJSON.JSONNode d) {
        data = d;
        title.text = data["subject"].Value;
        date.text = data["datetime"].Value;
    }

    public void OnClick() {
        app.ShowEmail(data);
        audioSrc.Play();
    }
}
