/*
 * One conversation row that shows name, organization and message count. A click opens the
 * conversation in PhoneAppMessage and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneMessageRow : MonoBehaviour {
    public Text contactName;
    public Text contactOrganization;
    public Text number;
    public PhoneAppMessage app;
    public AudioSource audioSrc;
    SimpleJSON.JSONNode data;

    public void SetData(SimpleJSON.JSONNode d) {
        data = d;
        contactName.text = data["name"].Value;
        contactOrganization.text = data["organization"].Value;
        // The number shown is how many messages the conversation holds, not a phone number.
        number.text = data["messages"].AsArray.Count.ToString();
    }

    public void OnClick() {
        app.ShowConversation(data);
        audioSrc.Play();
    }
}
