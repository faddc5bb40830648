/*
 * Fills one list with an "Inbox" heading and its received-mail rows, followed by a "Sent Mail"
 * heading and its sent rows, taken from the "in" and "out" arrays. Clicking a row calls ShowEmail,
 * which writes subject, date, sender and body into the sidebar and slides it in. Back slides it
 * out.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhoneAppEmails : PhoneAppBase {
    public PhoneTitleRow titleRow;
    public Transform container;
    public PhoneEmailRow rowObj;
    public RectTransform sidebar;
    public Text emailTitle;
    public Text emailDate;
    public Text emailFrom;
    public Text emailMessage;
    Vector2 hiddenPos = new Vector2(160f, -40f);
    Vector2 activePos = new Vector2(-160f, -40f);

    void Start() {
        sidebar.anchoredPosition = hiddenPos;
    }

    public void SetEmails(SimpleJSON.JSONNode data) {
        // The launcher hides only when both arrays are empty; if just one is empty, its heading
        // still appears with no rows below it.
        if (data["in"].AsArray.Count == 0 && data["out"].AsArray.Count == 0) {
            launcher.Hide();
            return;
        }

        // Creation order sets list order, because each new child goes to the end of the container.
        PhoneTitleRow title = Instantiate(titleRow);
        title.transform.SetParent(container, false);
        title.SetTitle("Inbox");
        foreach (SimpleJSON.JSONNode inbox in data["in"].AsArray) {
            PhoneEmailRow row = Instantiate(rowObj);
            row.transform.SetParent(container, false);
            row.app = this;
            row.SetData(inbox);
        }
        
        title = Instantiate(titleRow);
        title.transform.SetParent(container, false);
        title.SetTitle("Sent Mail");
        foreach (SimpleJSON.JSONNode outbox in data["out"].AsArray) {
            PhoneEmailRow row = Instantiate(rowObj);
            row.transform.SetParent(container, false);
            row.app = this;
            row.SetData(outbox);
        }
    }

    public void ShowEmail(SimpleJSON.JSONNode data) {
        emailTitle.text = data["subject"].Value;
        emailDate.text = data["datetime"].Value;
        // The sender comes from the record's "name" field.
        emailFrom.text = "From: " + data["name"].Value;
        emailMessage.text = data["message"].Value;

        sidebar.transform.SetAsLastSibling();

        sidebar.DOKill();
        sidebar.DOAnchorPos(activePos, 0.2f).SetEase(Ease.InOutQuad);
    }

    public void Back() {
        sidebar.DOKill();
        sidebar.DOAnchorPos(hiddenPos, 0.2f).SetEase(Ease.InOutQuad);
    }
}
