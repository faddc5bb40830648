/*
 * Sets a chat bubble's text and, one frame later, sizes the bubble to fit that text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PhoneBubble : MonoBehaviour {
    public Text message;
    WaitForEndOfFrame updateSizeWait = new WaitForEndOfFrame();

    public void SetMessage(string m) {
        message.text = m;
        StartCoroutine(UpdateSize());
    }

    IEnumerator UpdateSize() {
        // Waiting until the end of the frame gives the Text a chance to compute preferredHeight
        // for the new string.
        yield return updateSizeWait;
        // Adds 20 units of padding, so a preferred height of 44 gives a minimum height of 64.
        GetComponent<LayoutElement>().minHeight = message.preferredHeight + 20f;
    }
}
