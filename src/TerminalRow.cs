/*
 * Table-style terminal row that clones a cell template for each string and sets each cell's
 * minimum width as a share of maxWidth. It applies the player's font size to the cells rather than
 * the base message.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Hypertext;

public class TerminalRow : TerminalLogEntry
{
    public GameObject cellObj;
    public List<Text> cells;
    public float maxWidth = 700f;

    public void InsertContent(List<string> content)
    {
        int i = 0;
        foreach(string line in content)
        {
            GameObject c = Instantiate(cellObj) as GameObject;
            c.transform.SetParent(transform, false);
            // The first column gets 40% and the rest split 60% evenly; with maxWidth 700 and three
            // cells that is 280, 210, 210, and a single cell never reaches the division.
            if (i == 0) {
                c.GetComponent<LayoutElement>().minWidth = 0.4f * maxWidth;
            } else {
                c.GetComponent<LayoutElement>().minWidth = (0.6f * maxWidth) / (content.Count - 1);
            }
            Text t = c.GetComponent<Text>();
            t.text = line;
            cells.Add(t);
            i++;
        }
        SetTerminalFontSize(PlayerController.GetInstance().settings.GetTerminalFontSize());
    }

	public void InsertContent(List<string> content, float[] sizes)
	{
		int i = 0;
		foreach(string line in content)
		{
			GameObject c = Instantiate(cellObj) as GameObject;
			c.transform.SetParent(transform, false);
			// sizes must have an entry for each string.
			c.GetComponent<LayoutElement>().minWidth = sizes[i] * maxWidth;
			Text t = c.GetComponent<Text>();
			t.text = line;
			cells.Add(t);
			i++;
		}
		SetTerminalFontSize(PlayerController.GetInstance().settings.GetTerminalFontSize());
	}

	public override void SetTerminalFontSize(int size)
	{
		foreach(Text t in cells) {
			t.fontSize = size;
		}
	}
}
