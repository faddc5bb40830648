/*
 * Builds contact rows from a JSON array and can append one extra row for the player's agent.
 * Picking a contact fills a sliding sidebar with name, organization and number. One ShowContact
 * overload takes a JSON record; the other takes plain strings for rows that hold no record.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhoneAppContact : PhoneAppBase {
    public Transform container;
    public PhoneContactRow contactObj;
    public RectTransform sidebar;
    public Text contactName;
    public Text contactOrganization;
    public Text mobile;
    Vector2 hiddenPos = new Vector2(160f, -40f);
    Vector2 activePos = new Vector2(-160f, -40f);

    void Start() {
        sidebar.anchoredPosition = hiddenPos;
    }

    public void SetContacts(SimpleJSON.JSONNode data, bool addPlayer = false) {
        // Returning here on an empty array also skips the player row, even when addPlayer is true.
        if (data.AsArray.Count == 0) {
            launcher.Hide();
            return;
        }

        foreach (SimpleJSON.JSONNode row in data.AsArray) {
            PhoneContactRow cRow = Instantiate(contactObj);
            cRow.transform.SetParent(container, false);
            cRow.app = this;
            cRow.SetData(row);
        }

        // The player row gets its text directly and never calls SetData, so its stored record
        // stays null and its click uses the string overload.
        if (addPlayer) {
            PhoneContactRow cRow = Instantiate(contactObj);
            cRow.transform.SetParent(container, false);
            cRow.app = this;
            cRow.contactName.text = PlayerController.GetInstance().agentName;
            cRow.contactOrganization.text = "NITE Team 4";
        }
    }

    public void ShowContact(SimpleJSON.JSONNode data) {
        contactName.text = data["name"].Value;
        contactOrganization.text = data["organization"].Value;
        mobile.text = data["phoneNumber"].Value;

        // Moving the sidebar last among its siblings draws it above the rows.
        sidebar.transform.SetAsLastSibling();

        sidebar.DOKill();
        sidebar.DOAnchorPos(activePos, 0.2f).SetEase(Ease.InOutQuad);
    }

    public void ShowContact(string n, string o, string p) {
        contactName.text = n;
        contactOrganization.text = o;
        mobile.text = p;

        sidebar.transform.SetAsLastSibling();

        sidebar.DOKill();
        sidebar.DOAnchorPos(activePos, 0.2f).SetEase(Ease.InOutQuad);
    }

    public void Back() {
        sidebar.DOKill();
        sidebar.DOAnchorPos(hiddenPos, 0.2f).SetEase(Ease.InOutQuad);
    }
}
