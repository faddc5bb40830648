using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// One line of a call transcript: who speaks, when, and what is said.
/// </summary>
public class TranscriptEntry : MonoBehaviour
{
	public Text speaker;
	public Text time;
	public Text message;

	public void SetData(JSONNode entry)
	{
		speaker.text = entry["speaker"].Value;
		time.text = entry["time"].Value;
		message.text = entry["text"].Value;
	}

	public void SetPosition(Vector2 pos)
	{
		GetComponent<RectTransform>().anchoredPosition = pos;
	}
}
