/*
 * Turns one delimited log string into a list of entries, each with a title and a time.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PhoneAppKeyless : PhoneAppBase {
    public Transform container;
    public KeylessLogEntry newLog;

    void Start() {
    }

    public void SetLog(SimpleJSON.JSONNode data) {
        // The values "false" and "0" mean there is no log, so the launcher is hidden.
        if (data.Value == "false" || data.Value == "0") {
            launcher.Hide();
            return;
        }
        
        // Entries are separated by commas, and within each entry the title and time are separated
        // by '|'. For example, "Gate|10:05,Door|11:30" gives two entries.
        List<string> logs = new List<string>(data.Value.Split(','));

        foreach (string log in logs) {
            List<string> values = new List<string>(log.Split('|'));
            // Any piece that does not split into exactly two parts is skipped.
            if (values.Count == 2) {
                KeylessLogEntry entry = Instantiate(newLog);
                entry.transform.SetParent(container, false);
                entry.title.text = values[0].Trim();
                entry.time.text = values[1].Trim();
            }
        }
    }
}
