/*
 * Lists notes as rows from a JSON array. Opening a note fills the sidebar with title, date and
 * text and slides it in. It also reports the viewing to MissionCenter as a successful
 * "phone-notes" command.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhoneAppNotes : PhoneAppBase {
    public Transform container;
    public PhoneNoteRow noteObj;
    public RectTransform sidebar;
    public Text noteTitle;
    public Text noteDate;
    public Text noteMessage;
    Vector2 hiddenPos = new Vector2(160f, -40f);
    Vector2 activePos = new Vector2(-160f, -40f);

    void Start() {
        sidebar.anchoredPosition = hiddenPos;
    }

    public void SetNotes(SimpleJSON.JSONNode data) {
        if (data.AsArray.Count == 0) {
            launcher.Hide();
            return;
        }

        foreach (SimpleJSON.JSONNode row in data.AsArray) {
            PhoneNoteRow nRow = Instantiate(noteObj);
            nRow.transform.SetParent(container, false);
            nRow.app = this;
            nRow.SetData(row);
        }
    }

    public void ShowNote(SimpleJSON.JSONNode data) {
        noteTitle.text = data["title"].Value;
        noteDate.text = data["date"].Value;
        noteMessage.text = data["note"].Value;

        sidebar.transform.SetAsLastSibling();

        sidebar.DOKill();
        sidebar.DOAnchorPos(activePos, 0.2f).SetEase(Ease.InOutQuad);
        
        // The command is reported with the note's title as the "-title" flag each time a note is
        // opened, including repeat openings.
        Dictionary<string, string> commandFlags = new Dictionary<string, string>();
        commandFlags.Add("command", "phone-notes");
        commandFlags.Add("-title", data["title"].Value);
        MissionCenter.GetInstance().RegisterSuccessfulCommand(commandFlags);
    }

    public void Back() {
        sidebar.DOKill();
        sidebar.DOAnchorPos(hiddenPos, 0.2f).SetEase(Ease.InOutQuad);
    }
}
