/*
 * One contact row that stores its JSON record and opens it in PhoneAppContact on click, playing a
 * sound each time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhoneContactRow : MonoBehaviour {
    public Text contactName;
    public Text contactOrganization;
    public PhoneAppContact app;
    public AudioSource audioSrc;
    SimpleJSON.JSONNode data;

    public void SetData(SimpleJSON.JSONNode d) {
        data = d;
        contactName.text = data["name"].Value;
        // The second line shows the organization, falling back to the phone number when the
        // organization is empty.
        contactOrganization.text = !string.IsNullOrEmpty(data["organization"].Value) ? data["organization"].Value : data["phoneNumber"].Value;
    }

    public void OnClick() {
        // The record is null for rows built without SetData, such as the player row; those rows
        // show their own text with "<Encrypted>" as the number.
        if (data != null) {
            app.ShowContact(data);
        } else {
            app.ShowContact(contactName.text, contactOrganization.text, "<Encrypted>");
        }
        audioSrc.Play();
    }
}
