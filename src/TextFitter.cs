/*
 * Sets its RectTransform's width to a Text's preferred width plus a margin on each side, either at
 * once or one character per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextFitter : MonoBehaviour
{
	public Text text;
	public float margin = 5;
	private string temp;

	// Use this for initialization
	void Start () 
	{
		SetText(text.text);
	}

	public void SetText(string t)
	{
		text.text = t;

		Vector2 size = GetComponent<RectTransform>().sizeDelta;
		// Only the width changes: a preferred width of 120 with margin 5 gives 130, and the height
		// is kept.
		size.x = text.preferredWidth + margin * 2;

		GetComponent<RectTransform>().sizeDelta = size;
	}

	IEnumerator Typewrite()
	{
		text.text = string.Empty;
		
		// Typewrite consumes temp, which must be non-null when it starts, and resizes after every
		// character so the box grows with the text.
		while(temp.Length > 0)
		{
			yield return new WaitForEndOfFrame();
			
			text.text += temp.Substring(0, 1);
			temp = temp.Substring(1);

			Vector2 size = GetComponent<RectTransform>().sizeDelta;
			size.x = text.preferredWidth + margin * 2;
			
			GetComponent<RectTransform>().sizeDelta = size;
		}
	}
}
