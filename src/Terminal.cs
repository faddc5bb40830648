using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The log and command line of a terminal app. A line typed and ended with Return runs its
/// registered command; input stays locked until the command calls StopProcessing.
/// </summary>
public class Terminal : MonoBehaviour
{
	[Header("Terminal Components")]
	public RectTransform content;
	public TerminalLogEntry logEntry;
	public InputField input;
	public TerminalScrollbar scrollbar;

	[Header("Terminal Settings")]
	public string prompt = "> ";

	public Dictionary<string, TerminalCommand> commands = new Dictionary<string, TerminalCommand>(StringComparer.OrdinalIgnoreCase);
	public bool isProcessing;
	public bool processCompleted = true;

	// The running command's coroutine and its live status line, kept by the command.
	[NonSerialized]
	public Coroutine process;
	[NonSerialized]
	public GameObject loader;

	private bool hasFocus;
	private Action<string, string> authCallback;
	private int authStep;
	private string authUser;

	void Awake()
	{
		// The line prefab is a template.
		if (logEntry != null && logEntry.transform.IsChildOf(transform))
		{
			logEntry.gameObject.SetActive(false);
		}
		input.onEndEdit.AddListener(OnEndEdit);
	}

	void Start()
	{
		SetTerminalFontSize(PlayerController.GetInstance().settings.GetTerminalFontSize());
	}

	void Update()
	{
		if (input.isFocused && Input.GetKeyDown(KeyCode.Tab))
		{
			input.text = Complete(input.text);
			input.MoveTextEnd(false);
		}

		// Scrollbar value 0 shows the end of the log, its maximum the start.
		if (scrollbar != null)
		{
			float overflow = ContentHeight() - GetComponent<RectTransform>().rect.height;
			scrollbar.isScrollable = overflow > 0f;
			content.anchoredPosition = new Vector2(content.anchoredPosition.x, overflow > 0f ? overflow * (1f - scrollbar.percent) : 0f);
		}
	}

	#region commands
	public void RegisterCommand(string name, TerminalCommand cmd)
	{
		commands[name] = cmd;
	}

	public bool IsRegisteredCommand(string name)
	{
		return commands.ContainsKey(name);
	}

	/// <summary>
	/// Echoes the line and runs its command, or feeds the login prompt while Auth is waiting.
	/// </summary>
	public void ValidateCommand(string line)
	{
		line = (line ?? string.Empty).Trim();
		if (authStep > 0)
		{
			Authenticate(line);
			return;
		}

		InsertLog(prompt + line);
		if (line.Length == 0)
		{
			StopProcessing();
			return;
		}

		TerminalCommandRequest request = new TerminalCommandRequest(line);
		TerminalCommand cmd;
		if (!commands.TryGetValue(request.command, out cmd))
		{
			InsertLog("Unknown command '" + request.command + "'. Run 'help' to list the commands.");
			NewLine();
			StopProcessing();
			return;
		}

		StartProcessing();
		try
		{
			cmd.Exec(request);
		}
		catch (Exception e)
		{
			// A failing command must not leave the input locked.
			Debug.LogException(e);
			InsertLog("Error: " + request.command + " failed.");
			NewLine();
			StopProcessing();
		}
	}

	void OnEndEdit(string line)
	{
		if (!isProcessing && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
		{
			input.text = string.Empty;
			ValidateCommand(line);
		}
	}

	public void StartProcessing()
	{
		isProcessing = true;
		processCompleted = false;
		input.interactable = false;
		input.DeactivateInputField();
	}

	public void StopProcessing()
	{
		isProcessing = false;
		processCompleted = true;
		process = null;
		input.interactable = true;
		input.text = string.Empty;
		if (hasFocus)
		{
			input.ActivateInputField();
		}
		ScrollToEnd();
	}

	/// <summary>
	/// Sends keys typed while the command line was not focused back to it.
	/// </summary>
	public void ReturnToInput(string typed)
	{
		if (isProcessing || input.isFocused)
		{
			return;
		}
		input.ActivateInputField();
		string text = input.text;
		foreach (char c in typed ?? string.Empty)
		{
			if (c == '\b')
			{
				text = text.Length > 0 ? text.Substring(0, text.Length - 1) : text;
			}
			else if (c >= ' ')
			{
				text += c;
			}
		}
		input.text = text;
		input.MoveTextEnd(false);
	}
	#endregion

	#region login
	public void RegisterAuth(Action<string, string> callback)
	{
		authCallback = callback;
	}

	/// <summary>
	/// Asks for a username, then a password, and hands both to the registered callback.
	/// </summary>
	public void Auth()
	{
		authStep = 1;
		InsertLog("Username:");
	}

	void Authenticate(string line)
	{
		if (authStep == 1)
		{
			authUser = line;
			authStep = 2;
			InsertLog(prompt + line);
			InsertLog("Password:");
			StopProcessing();
			return;
		}

		authStep = 0;
		InsertLog(prompt + new string('*', line.Length));
		if (authCallback == null)
		{
			InsertLog("Error: authentication is not available here.");
			NewLine();
			StopProcessing();
			return;
		}
		StartProcessing();
		authCallback(authUser, line);
	}
	#endregion

	#region log
	/// <summary>
	/// Adds a line to the log. Returns the object carrying its Text.
	/// </summary>
	public GameObject InsertLog(string s)
	{
		TerminalLogEntry entry = Instantiate(logEntry, content, false);
		entry.gameObject.SetActive(true);
		entry.SetMessage(s);
		entry.FadeIn();
		ScrollToEnd();
		return entry.msg != null ? entry.msg.gameObject : entry.gameObject;
	}

	/// <summary>
	/// Adds a built object (table row, loader) to the log.
	/// </summary>
	public void InsertLog(Transform t)
	{
		t.SetParent(content, false);
		t.gameObject.SetActive(true);
		TerminalLogEntry entry = t.GetComponent<TerminalLogEntry>();
		if (entry != null)
		{
			entry.FadeIn();
		}
		ScrollToEnd();
	}

	public void NewLine()
	{
		InsertLog(string.Empty);
	}

	/// <summary>
	/// Moves the live status line back to the end of the log.
	/// </summary>
	public void ReplaceLoader()
	{
		if (loader == null)
		{
			return;
		}
		Transform t = loader.transform;
		while (t.parent != null && t.parent != content)
		{
			t = t.parent;
		}
		t.SetAsLastSibling();
		ScrollToEnd();
	}

	void ScrollToEnd()
	{
		if (scrollbar != null)
		{
			scrollbar.value = scrollbar.minValue;
		}
	}

	float ContentHeight()
	{
		float h = 0f;
		for (int i = 0; i < content.childCount; i++)
		{
			Transform c = content.GetChild(i);
			if (c.gameObject.activeSelf)
			{
				Text t = c.GetComponentInChildren<Text>();
				h += t != null ? t.preferredHeight : ((RectTransform)c).rect.height;
			}
		}
		return h;
	}
	#endregion

	#region focus, font, completion
	public void FocusTerminal()
	{
		hasFocus = true;
		if (!isProcessing)
		{
			input.ActivateInputField();
		}
	}

	public void RemoveFocusTerminal()
	{
		hasFocus = false;
		input.DeactivateInputField();
	}

	public void SetTerminalFontSize(int size)
	{
		if (input.textComponent != null)
		{
			input.textComponent.fontSize = size;
		}
	}

	/// <summary>
	/// Tab: completes a command name, a switch value from the player's switches, or an argument
	/// from the command's dictionary, then from the player's known targets.
	/// </summary>
	string Complete(string line)
	{
		int cut = line.LastIndexOf(' ');
		string last = line.Substring(cut + 1);
		string head = line.Substring(0, cut + 1);
		if (last.Length == 0)
		{
			return line;
		}

		if (cut < 0)
		{
			foreach (string name in commands.Keys)
			{
				if (name.StartsWith(last, StringComparison.OrdinalIgnoreCase))
				{
					return name + " ";
				}
			}
			return line;
		}

		string[] words = head.Trim().Split(' ');
		if (words[words.Length - 1].StartsWith("-"))
		{
			return head + PlayerController.GetInstance().FindDictionarySwitch(last);
		}

		TerminalCommand cmd;
		if (commands.TryGetValue(words[0], out cmd))
		{
			for (int i = cmd.dictionary.Count - 1; i >= 0; i--)
			{
				if (cmd.dictionary[i].StartsWith(last))
				{
					return head + cmd.dictionary[i] + " ";
				}
			}
		}
		return head + PlayerController.GetInstance().FindDictionaryTarget(last);
	}
	#endregion
}
