using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// A progress line for the terminal log. StartProcessing fills a bar from min to max by step every
/// interval seconds; StartScan runs count steps over duration seconds. When done it calls back with
/// the data it was handed.
/// </summary>
public class TerminalLoader : MonoBehaviour
{
	public Text label;
	// Bar length in characters.
	public float width = 40f;

	private Action<JSONNode> onComplete;
	private JSONNode data;
	private bool randomProcess;
	private int randomMin;
	private int randomMax;
	private List<string> picks = new List<string>();

	void Start()
	{
		SetTerminalFontSize(PlayerController.GetInstance().settings.GetTerminalFontSize());
	}

	public void SetTerminalFontSize(int size)
	{
		label.fontSize = size;
	}

	/// <summary>
	/// (0, 10, 2, 0.25) shows 20%, 40%... and completes after five ticks, 1.25 s.
	/// </summary>
	public void StartProcessing(float min, float max, float step, float interval, Action<JSONNode> callback = null, JSONNode d = null)
	{
		onComplete = callback;
		data = d;
		int ticks = step > 0f && max > min ? Mathf.CeilToInt((max - min) / step - 0.0001f) : 1;
		StopAllCoroutines();
		StartCoroutine(Run(ticks, interval, false));
	}

	/// <summary>
	/// (8, 5, 0.1) refreshes every 0.1 s and marks one of its 8 steps done every 0.625 s.
	/// </summary>
	public void StartScan(int count, float duration, float interval, Action<JSONNode> callback = null, JSONNode d = null)
	{
		onComplete = callback;
		data = d;
		width = Mathf.Max(1, count);
		int ticks = interval > 0f ? Mathf.Max(1, Mathf.RoundToInt(duration / interval)) : 1;
		StopAllCoroutines();
		StartCoroutine(Run(ticks, interval, true));
	}

	/// <summary>
	/// Each tick also shows a random process number between min and max.
	/// </summary>
	public void AddRandomProcess(int min, int max)
	{
		randomProcess = true;
		randomMin = min;
		randomMax = max;
	}

	/// <summary>
	/// Adds a found value; found values appear as progress passes their share.
	/// </summary>
	public void InsertPick(string pick)
	{
		picks.Add(pick);
	}

	IEnumerator Run(int ticks, float interval, bool scan)
	{
		Draw(0f, scan);
		for (int i = 1; i <= ticks; i++)
		{
			yield return new WaitForSeconds(interval);
			Draw((float)i / ticks, scan);
		}

		if (onComplete != null)
		{
			onComplete(data);
		}
	}

	void Draw(float progress, bool scan)
	{
		int size = Mathf.Max(1, Mathf.RoundToInt(width));
		int done = Mathf.FloorToInt(progress * size + 0.0001f);
		string s = new string('▓', done) + new string('░', size - done);

		if (scan)
		{
			s = "[" + done + "/" + size + "] " + s + (progress < 1f ? "  scanning " + UnityEngine.Random.Range(1, 255) + "." + UnityEngine.Random.Range(0, 255) + "." + UnityEngine.Random.Range(0, 255) + "." + UnityEngine.Random.Range(1, 255) : "  done");
		}
		else
		{
			s += " " + Mathf.RoundToInt(progress * 100f) + "%";
		}

		if (randomProcess && progress < 1f)
		{
			s += "  process " + UnityEngine.Random.Range(randomMin, randomMax);
		}

		int shown = Mathf.FloorToInt(progress * picks.Count + 0.0001f);
		for (int i = 0; i < shown; i++)
		{
			s += "\n> " + picks[i];
		}

		label.text = s;
	}
}
