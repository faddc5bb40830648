/*
 * Fills a scrollable transcript view. SetTranscript destroys the previous entries, creates one
 * TranscriptEntry per JSON array element stacked 70 units apart, and sizes the transcript
 * container to their total. The UpdateSize coroutine then waits for the end of the frame, so
 * header and intro sizes are current, stacks header, intro and transcript with 30-unit gaps and
 * sets the content height. UpdateScroll waits one more frame and moves the scrollbar.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.Collections.Generic;

public class XKeyscoreTranscriptTemplate : XKeyscoreRecordTemplate
{
  [Header("Transcript settings")]
  public Text header;
  public Text intro;
  public Transform transcript;
  public RectTransform content;
  public Scrollbar scrollbar;

  public TranscriptEntry newEntry;

  List<TranscriptEntry> entries = new List<TranscriptEntry>();

  public void SetHeader(string str)
  {
    header.text = str;
  }

  public void SetIntro(string str)
  {
    intro.text = str;
  }

  public void SetTranscript(JSONNode node)
  {
    ClearEntries();
    // With three entries, they sit at y = 0, -70 and -140, and the container height becomes 210;
    // an empty array gives height 0.
    float pos = 0;
    foreach (JSONNode entry in node.AsArray)
    {
      TranscriptEntry t = Instantiate(this.newEntry, this.transcript);
      t.SetData(entry);
      t.SetPosition(new Vector2(0, -pos));
      entries.Add(t);
      pos += 70f;
    }

    Vector2 size = transcript.GetComponent<RectTransform>().sizeDelta;
    size.y = pos;
    transcript.GetComponent<RectTransform>().sizeDelta = size;

    // Started by name, so renaming UpdateSize breaks this call without a compile error.
    StartCoroutine("UpdateSize");
  }

  void ClearEntries()
  {
    foreach (TranscriptEntry entry in entries)
    {
      Destroy(entry.gameObject);
    }
    entries.Clear();
  }

  System.Collections.IEnumerator UpdateSize()
  {
    yield return new WaitForEndOfFrame();
    float height = 0f;
    Vector2 pos = Vector2.zero;
    header.GetComponent<RectTransform>().anchoredPosition = pos;
    // With a 40-unit header, the intro is placed at y = -70.
    pos.y -= (header.GetComponent<RectTransform>().sizeDelta.y + 30f);
    intro.GetComponent<RectTransform>().anchoredPosition = pos;

    height += header.GetComponent<RectTransform>().sizeDelta.y + 30f;
    pos.y -= (intro.GetComponent<RectTransform>().sizeDelta.y + 30f);
    transcript.GetComponent<RectTransform>().anchoredPosition = pos;
    height += intro.GetComponent<RectTransform>().sizeDelta.y + 30f;

    height += transcript.GetComponent<RectTransform>().sizeDelta.y;

    Vector2 contentSize = content.sizeDelta;
    contentSize.y = height;
    content.sizeDelta = contentSize;
    StartCoroutine("UpdateScroll");
  }

  System.Collections.IEnumerator UpdateScroll()
  {
    yield return new WaitForEndOfFrame();
    // Set one frame after the content height changes, so the value applies to the new scroll
    // range.
    scrollbar.value = 1f;
  }
}
