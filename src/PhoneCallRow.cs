/*
 * One call-log row, showing name, number, a direction icon and a voicemail marker. A click reaches
 * PhoneAppCalls only when the row has a voicemail.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneCallRow : MonoBehaviour {
    public Text contactName;
    public Text contactOrganization;
    public RawImage icon;
    public Texture2D iconIn;
    public Texture2D iconOut;
    public Texture2D iconBounce;
    public CanvasGroup voicemail;
    public PhoneAppCalls app;
    public bool isVoicemail;
    public AudioSource audioSrc;
    SimpleJSON.JSONNode data;

    public void SetData(SimpleJSON.JSONNode d) {
        data = d;
        contactName.text = data["name"].Value;
        contactOrganization.text = data["phoneNumber"].Value;
        // Only "in" gets the incoming icon; every other flag gets the outgoing icon.
        if (data["flag"].Value == "in") {
            icon.texture = iconIn;
        } else {
            icon.texture = iconOut;
        }

        // A voicemail counts only when non-empty and not "false"; ReadVoicemail in PhoneAppCalls
        // itself checks only for non-empty.
        if (!string.IsNullOrEmpty(data["voicemail"].Value) && data["voicemail"].Value != "false") {
            voicemail.alpha = 1f;
            isVoicemail = true;
        }
    }

    public void OnClick() {
        // Rows without a voicemail ignore clicks and play no sound.
        if (isVoicemail) {
            app.ReadVoicemail(data);
            audioSrc.Play();
        }
    }
}
