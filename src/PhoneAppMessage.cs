/*
 * Lists conversations as rows, and each row hands its record to ShowConversation. ShowConversation
 * clears the previous bubbles and creates one bubble per message, choosing the incoming or
 * outgoing prefab by flag. It then slides the sidebar in. The bubbles list tracks the created
 * bubbles so the next conversation can destroy them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhoneAppMessage : PhoneAppBase {
    public Transform container;
    public PhoneMessageRow msgObj;
    public RectTransform sidebar;
    public Text contactName;
    public Text contactOrganization;
    public Transform bubbleContainer;
    public PhoneBubble bubbleIn;
    public PhoneBubble bubbleOut;
    /// <summary>
    /// Holds every bubble that ShowConversation creates; ClearBubbles destroys and empties it.
    /// </summary>
    public List<PhoneBubble> bubbles;
    Vector2 hiddenPos = new Vector2(160f, -40f);
    Vector2 activePos = new Vector2(-160f, -40f);

    void Start() {
        sidebar.anchoredPosition = hiddenPos;
    }

    public void SetMessages(SimpleJSON.JSONNode data) {
        if (data.AsArray.Count == 0) {
            launcher.Hide();
            return;
        }

        foreach (SimpleJSON.JSONNode row in data.AsArray) {
            PhoneMessageRow msg = Instantiate(msgObj);
            msg.transform.SetParent(container, false);
            msg.app = this;
            msg.SetData(row);
        }
    }

    public void ShowConversation(SimpleJSON.JSONNode data) {
        contactName.text = data["name"].Value;
        contactOrganization.text = data["organization"].Value;

        // Clearing first keeps bubbles from an earlier conversation from stacking up in the
        // container.
        ClearBubbles();

        foreach (SimpleJSON.JSONNode message in data["messages"].AsArray) {
            PhoneBubble bubble;
            // Only the flag "in" selects the incoming bubble; any other value, including a missing
            // flag, gets the outgoing bubble.
            if (message["flag"].Value == "in") {
                bubble = Instantiate(bubbleIn);
            } else {
                bubble = Instantiate(bubbleOut);
            }

            bubble.transform.SetParent(bubbleContainer, false);
            bubble.SetMessage(message["message"].Value);
            bubbles.Add(bubble);
        }

        sidebar.transform.SetAsLastSibling();

        sidebar.DOKill();
        sidebar.DOAnchorPos(activePos, 0.2f).SetEase(Ease.InOutQuad);
    }

    void ClearBubbles() {
        foreach (PhoneBubble message in bubbles) {
            Destroy(message.gameObject);
        }

        // Destroy takes effect later in the frame, but the list is emptied at once so the old
        // bubbles are never touched again.
        bubbles.Clear();
    }

    public void Back() {
        sidebar.DOKill();
        sidebar.DOAnchorPos(hiddenPos, 0.2f).SetEase(Ease.InOutQuad);
    }
}
