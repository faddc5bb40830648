using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon.Chat;
using ExitGames.Client.Photon;
using System.Collections.Generic;
using ExitGames.Client.Photon.Voice;
using DG.Tweening;

/// <summary>
/// Connects the room chat panel to a Photon Chat client. It parses slash commands, keeps a local
/// list of sent lines for UP-arrow recall, and shows the newest line as a 10 s toast while the case
/// file is hidden.
/// </summary>
public class ChatManager : MonoBehaviour, IChatClientListener
{
	public string chatVersion = "0.1";
	public int historyLength;
	public InputField roomNameInput;
	public InputField chatInputField;
	public Text currentChanText;
	public Text roomNameText;
	public Text stateText;
	public CanvasGroup chatCG;
	bool lastChatLineShown;
	string chatRoomName;
	float chatToasterTimer;
	int lastMsgsIndex;
	string pmTargetUser = string.Empty;
	string playerName = string.Empty;
	string leaderNameColourHex = string.Empty;
	string playerNameColourHex = string.Empty;
	string whisperColourHex = "#dc16ff";
	static string helpText = "<color=#ff6600>" +
		"Type /whisper <name> <message> or /w <name> <message> to send a private message\n\n" +
		"Type /clear to locally clear the chat area\n\n" +
		"Press the UP Arrow to scroll through your last messages\n\n" +
		"Type /help to show this message</color>\n";
	static string errorText = "<color=#ff0000>Error: this command is invalid</color>\n";
	static string noUserFoundText = "<color=#ff0000>Error: user is not part of this group</color>\n";
	static string whisperSelfError = "<color=#ff0000>Error: You cannot whisper to yourself</color>\n";
	static string kickError = "<color=#ff0000>Error: You are not the room leader</color>\n";
	ChatClient chatClient;
	char textseparator = ':';
	List<string> msgHistory = new List<string>();
	/// <summary>
	/// Set by the most recent Awake; GetInstance returns null before any ChatManager has woken.
	/// </summary>
	static ChatManager instance;

	public static ChatManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Keeps Update running while the app is unfocused, because chatClient.Service must be
		// called regularly for the chat connection to keep working.
		Application.runInBackground = true;

		if (string.IsNullOrEmpty(PhotonNetwork.PhotonServerSettings.ChatAppID))
		{
			return;
		}

		chatInputField.caretWidth = 14;
		currentChanText.text = string.Empty;
		// The panel starts invisible and ignores input until GetConnected fades it in.
		chatCG.alpha = 0;
		chatCG.blocksRaycasts = false;
		chatCG.interactable = false;
	}

	public void Update()
	{
		// chatClient exists only after GetConnected. Service sends and receives chat traffic and
		// fires every IChatClientListener callback on the main thread.
		if (chatClient != null)
		{
			chatClient.Service();
			ShowLastMsg();
		}

		if (lastChatLineShown)
		{
			// The toast stays for 10 s of summed frame time. ShowLastChatLine resets the timer, so
			// each new message restarts the countdown.
			if (chatToasterTimer < 10f)
			{
				chatToasterTimer += Time.deltaTime;
			}
			else
			{
				lastChatLineShown = !lastChatLineShown;
				CaseFileVignette.GetInstance().lastChatLineText.GetComponent<CanvasFader>().FadeOut(0f);
				CaseFileVignette.GetInstance().lastChatLineText.text = string.Empty;
			}
		}
	}

	public void GetConnected()
	{
		// An empty room name leaves the panel hidden and creates no client.
		if (!string.IsNullOrEmpty(roomNameInput.text))
		{
			// Three yoyo loops of a 0.05 s fade go 0→1, 1→0, 0→1. The panel flickers and ends
			// fully visible.
			chatCG.DOFade(1, .05f).SetLoops(3, LoopType.Yoyo);
			chatCG.interactable = true;
			chatCG.blocksRaycasts = true;
			// Upper-cased so players who type the same name in any letter case join one channel.
			chatRoomName = roomNameInput.text.ToUpper();
			chatClient = new ChatClient(this);
			// Caps the cached messages per channel; SendChatMessage compares the channel count
			// against this value.
			chatClient.MessageLimit = historyLength;
			chatClient.ChatRegion = "us";
			// The agent name becomes the chat user id. It is also kept in playerName for the
			// sender and self-whisper checks.
			chatClient.Connect(PhotonNetwork.PhotonServerSettings.ChatAppID, chatVersion, new AuthenticationValues(PlayerController.GetInstance().agentName));
			playerName = PlayerController.GetInstance().agentName;
		}
	}

	public void OnConnected()
	{
		// Name colours are set before subscribing, so lines shown on subscribe already use the
		// theme codes.
		ChangeChatColourScheme(GameController.GetInstance().theme);
		stateText.text = "Connected";
		// ChatClient only accepts Subscribe once it is connected, so this waits for the
		// OnConnected callback.
		chatClient.Subscribe(new string[] { chatRoomName });
	}

	public void Disconnect()
	{
		if (chatClient != null)
		{
			chatClient.Disconnect();
		}
	}

	public void OnDisconnected()
	{
		// The same three-loop flicker as the fade-in, starting from visible and ending at alpha 0.
		chatCG.DOFade(0, .05f).SetLoops(3, LoopType.Yoyo);
		chatCG.blocksRaycasts = false;
		chatCG.interactable = false;
		// Recall history lasts for one connection only.
		msgHistory.Clear();
	}

	public void OnDestroy()
	{
		if (chatClient != null)
		{
			chatClient.Disconnect();
		}
	}

	public void OnApplicationQuit()
	{
		if (chatClient != null)
		{
			chatClient.Disconnect();
		}
	}

	public void OnEnterSend()
	{
		if (chatInputField != null && !string.IsNullOrEmpty(chatInputField.text))
		{
			// Sends only when Enter or keypad Enter went down this frame; any other call does
			// nothing.
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
			{
				ConfirmAndSend();
				// Re-focuses the field so the next line can be typed without clicking.
				chatInputField.ActivateInputField();
			}
		}
	}

	public void ShowLastMsg()
	{
		// UP walks from the newest entry to the oldest, then wraps to the newest. With 3 entries
		// and index 2, presses show entries 2, 1, 0, 2, and so on.
		if (chatInputField.isFocused && Input.GetKeyDown(KeyCode.UpArrow))
		{
			if (msgHistory.Count > 0)
			{
				chatInputField.text = msgHistory[lastMsgsIndex];
				chatInputField.MoveTextEnd(false);
				lastMsgsIndex--;
				if (lastMsgsIndex < 0)
				{
					lastMsgsIndex = msgHistory.Count - 1;
				}
			}
		}
	}

	void ConfirmAndSend()
	{
		SendChatMessage(chatInputField.text);
		// A line equal to the previous entry, ignoring case, is not stored again. "hi" then "HI"
		// keeps one entry.
		if (msgHistory.Count > 0)
		{
			if (!string.Equals(chatInputField.text, msgHistory[msgHistory.Count - 1], System.StringComparison.OrdinalIgnoreCase)) //if the last message and the new message are different, then the new message can be added to the msg history
			{
				msgHistory.Add(chatInputField.text);
			}
		}
		else //the msg is the first message; add the first msg and cycle the last msgs index to it
		{
			msgHistory.Add(chatInputField.text);
		}
		chatInputField.text = string.Empty;
		// Points recall at the newest entry, so the next UP shows the line just sent.
		lastMsgsIndex = msgHistory.Count - 1;
	}

	void SendChatMessage(string inputChat)
	{
		// Empty input is ignored, which also protects the inputChat[0] read below.
		if (string.IsNullOrEmpty(inputChat))
		{
			return;
		}
		ChatChannel chan;
		//clean history
		if (chatClient.TryGetChannel(chatRoomName, out chan))
		{
			if (chan.MessageCount >= chatClient.MessageLimit)
			{
				List<string> textLines = new List<string>(currentChanText.text.Split(textseparator));
				textLines.RemoveAt(0);
				string newChatText = string.Join(":", textLines.ToArray());
				currentChanText.text = newChatText;
			}
		}
		// Any line starting with '/' is a command and is never published; an unknown command shows
		// errorText locally.
		if (inputChat[0].Equals('/'))
		{
			// Splits into at most two parts, so the text after the command keeps its own spaces.
			string[] tokens = inputChat.Split(new char[] { ' ' }, 2);
			if (tokens[0].Equals("/clear"))
			{
				ClearChat(chan);
			}
			else if (tokens[0].Equals("/help") || tokens[0].Equals("/?"))
			{
				ShowHelpInChannel();
			}
			else
			{
				if ((tokens[0].Equals("/w") || tokens[0].Equals("/whisper")) &&
					tokens.Length > 1 && !string.IsNullOrEmpty(tokens[1]))
				{
					// The name ends at the first space or comma, and the rest is the message.
					// "Ann, see you" gives "Ann" and " see you".
					string[] subtokens = tokens[1].Split(new char[] { ' ', ',' }, 2);
					ChatWhisper(subtokens);
				}
				else if (tokens[0].Equals("/kick") && tokens.Length > 1 && !string.IsNullOrEmpty(tokens[1]))
				{
					string[] subtokens = tokens[1].Split(new char[] { ' ', ',' }, 2);
					KickPlayer(subtokens);
				}
				else
				{
					currentChanText.text += errorText;
				}
			}
		}
		else
		{
			chatClient.PublishMessage(chatRoomName, inputChat, false);
		}
	}

	void ClearChat(ChatChannel chan)
	{
		if (chatClient.TryGetChannel(chatRoomName, out chan))
		{
			chan.ClearMessages();
			currentChanText.text = string.Empty;
		}
	}

	void ChatWhisper(string[] subtokens)
	{
		// Without a message part nothing is sent and the field is cleared.
		if (subtokens.Length < 2)
		{
			currentChanText.text += "<color=#ff0000>Error: Missing message.</color>\n";
			chatInputField.text = string.Empty;
			return;
		}
		// Stored lower-cased in pmTargetUser, so the echoed "To" line shows the name in lower
		// case, not the player's nickname.
		string targetUser = subtokens[0].ToLower();
		string chat = subtokens[1];
		if (string.Equals(targetUser, playerName, System.StringComparison.OrdinalIgnoreCase))
		{
			currentChanText.text += whisperSelfError;
			chatInputField.text = string.Empty;
			return;
		}
		// Only players in the current Photon room can be whispered. The name matches ignoring
		// case, and the message goes to the exact nickname.
		if (PhotonNetwork.otherPlayers.Length > 0)
		{
			bool userFound = false;
			foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
			{
				//whisper if the player matches the input
				if (string.Equals(targetUser, player.NickName, System.StringComparison.OrdinalIgnoreCase))
				{
					chatClient.SendPrivateMessage(player.NickName, chat);
					pmTargetUser = targetUser;
					userFound = true;
					break;
				}
			}
			if (!userFound)
			{
				currentChanText.text += noUserFoundText;
			}
		}
		else
		{
			currentChanText.text += "<color=#ff0000>This room is empty</color>\n";
		}
	}

	void KickPlayer(string[] subtokens)
	{
		// Only the master client may kick; anyone else gets kickError.
		if (PhotonNetwork.player.IsMasterClient)
		{
			// A kick needs a reason after the name, or nothing happens.
			if (subtokens.Length < 2)
			{
				currentChanText.text += "<color=#ff0000>Error: please provide a reason for the kick</color>\n";
				return;
			}
			string targetUser = subtokens[0];
			string reason = subtokens[1];
			string kickAnnouncement = "<color=#fffc4f>" + PhotonNetwork.masterClient.NickName + " kicked " + targetUser + ". Reason: " + reason + ".</color>\n";
			if (PhotonNetwork.otherPlayers.Length > 0)
			{
				bool userFound = false;
				foreach (PhotonPlayer player in PhotonNetwork.otherPlayers)
				{
					//kick player if the player matches the input
					if (string.Equals(targetUser, player.NickName, System.StringComparison.OrdinalIgnoreCase))
					{
						chatClient.PublishMessage(chatRoomName, kickAnnouncement);
						// PUN accepts CloseConnection only from the master client, which the check
						// above ensures.
						PhotonNetwork.CloseConnection(player);
						userFound = true;
					}
				}
				if (!userFound)
				{
					currentChanText.text += noUserFoundText;
				}
			}
			else
			{
				currentChanText.text += "<color=#ff0000>Error: There are no users to kick!</color>\n";
			}
		}
		else
		{
			currentChanText.text += kickError;
		}
	}

	public void ShowHelpInChannel()
	{
		currentChanText.text += helpText;
	}

	/// <summary>
	/// Sends Photon Chat debug output to the Unity console at the matching severity.
	/// </summary>
	public void DebugReturn(DebugLevel level, string msg)
	{
		if (level == DebugLevel.ERROR)
		{
			Debug.LogError(msg);
		}
		else if (level == DebugLevel.WARNING)
		{
			Debug.LogWarning(msg);
		}
		else
		{
			Debug.Log(msg);
		}
	}

	/// <summary>
	/// Called when the state of the ChatClient changes.
	/// </summary>
	/// <remarks>This client is not useful until it is ConnectedToChat. See ChatClient.CanChat.</remarks>
	public void OnChatStateChange(ChatState state)
	{
		stateText.text = state.ToString();
	}

	/// <summary>
	/// Called when entering a chat channel succeeded.
	/// </summary>
	/// <remarks>This is invoked for one channel per OnSubscribed call. The ChatChannel.MessageCount may be 0 or the last cached messages.</remarks>
	/// <param name="channels">Channels that the local user successfully subscribed to. See ChatClient.CanChat.</param>
	/// <param name="results">If the subscription for the channel succeeded or failed.</param>
	public void OnSubscribed(string[] channels, bool[] results)
	{
		// Only the first channel is shown; GetConnected subscribes to exactly one.
		ShowChannel(channels[0]);
	}

	/// <summary>
	/// Called when a channel had been left locally.
	/// </summary>
	/// <remarks>This is invoked for one channel per OnUnsubscribed call.</remarks>
	/// <param name="channels">Channels that were left locally..</param>
	public void OnUnsubscribed(string[] channels)
	{
	}

	/// <summary>
	/// Rebuilds both name colours from the theme and swaps the old hex codes in the existing text,
	/// so earlier lines are recoloured too.
	/// </summary>
	public void ChangeChatColourScheme(Theme theme)
	{
		string currentLeaderStringCol = string.Empty;
		string currentUserStringCol = string.Empty;
		// Captures the previous codes before they are overwritten, because they are the search
		// strings for the swap below.
		if (!string.IsNullOrEmpty(leaderNameColourHex) && !string.IsNullOrEmpty(playerNameColourHex))
		{
			currentLeaderStringCol = leaderNameColourHex;
			currentUserStringCol = playerNameColourHex;
		}
		leaderNameColourHex = ColorToHex.GetHex(theme.baseColor);
		playerNameColourHex = ColorToHex.GetHex(theme.altColor);
		if (!string.IsNullOrEmpty(currentChanText.text))
		{
			currentChanText.text = currentChanText.text.Replace(currentLeaderStringCol, leaderNameColourHex).Replace(currentUserStringCol, playerNameColourHex);
		}
	}

	/// <summary>
	/// New messages from a specific channel have arrived.
	/// </summary>
	/// <param name="chanName">The channel name for which new messages are available.</param>
	/// <param name="senders">List of senders (who wrote the message in the same order as list of message).</param>
	/// <param name="messages">List of messages.</param>
	public void OnGetMessages(string chanName, string[] senders, object[] messages)
	{
		for (int i = 0; i < senders.Length; i++)
		{
			if ((senders[i] == playerName && PhotonNetwork.player.IsMasterClient) ||
				(senders[i] != playerName && PhotonNetwork.isNonMasterClientInRoom))
			{
				currentChanText.text += "<color=#" + leaderNameColourHex + ">" + senders[i] +
				"</color>" + ": " + messages[i] + "\n";
			}
			else
			{
				currentChanText.text += "<color=#" + playerNameColourHex + ">" + senders[i] +
				"</color>" + ": " + messages[i] + "\n";
			}
		}

		// When the case file is hidden, only the last message of the batch is toasted.
		if (!CaseFile.GetInstance().isVisible)
		{
			//if it's not visible, we want to show the popup for new stuff and stick the last
			//chat line on the scree
			CaseFileVignette.GetInstance().ActivateNewStuffPopUp();
			ShowLastChatLine(senders[senders.Length - 1], messages[messages.Length - 1], false);
		}
	}

	/// <summary>
	/// New private message arrived for this local user (ChatClient.UserId).
	/// </summary>
	/// <param name="sender">Sender of the message and channel.</param>
	/// <param name="message">Content of the message.</param>
	/// <param name="chanName">The channel name for which new messages are available.</param>
	public void OnPrivateMessage(string sender, object message, string chanName)
	{
		// Photon Chat also delivers a sent whisper to its sender. That copy is shown as "To" the
		// last stored target.
		if (string.Equals(sender, PhotonNetwork.player.NickName, System.StringComparison.OrdinalIgnoreCase))
		{
			currentChanText.text += "<color=" + whisperColourHex + ">" + "To " + pmTargetUser + ": " + message + "</color>\n";
		}
		else
		{
			currentChanText.text += "<color=" + whisperColourHex + ">" + "From " + sender + ": " + message + "</color>\n";
		}

		if (!CaseFile.GetInstance().isVisible)
		{
            //if it's not visible, we want to show the popup for new stuff and stick the last
		    //chat line on the scree
		    CaseFileVignette.GetInstance().ActivateNewStuffPopUp();
		    ShowLastChatLine(sender, message, true);
		}
	}

	/// <summary>
	/// Called in response to ChatClient.SetCustomStatus().
	/// </summary>
	/// <param name="user">Name of the user this difference concerns.</param>
	/// <param name="status">Value 0 means offline. Anything else is a user defined state. </param>
	/// <param name="gotMessage">True if the client got a message with status-update. False if the client got no message or reset the status.</param>
	/// <param name="message">Optional message that comes with the status update.</param>
	public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
	{
	}

	/// <summary>
	/// Shows one line on the vignette and restarts the timer checked in Update. The whisper colour
	/// 220,22,255 is #dc16ff, the same as whisperColourHex.
	/// </summary>
	void ShowLastChatLine(string sender, object message, bool isPM)
	{
		lastChatLineShown = true;
		chatToasterTimer = 0;
		CaseFileVignette.GetInstance().lastChatLineText.GetComponent<CanvasFader>().Hide();
		if (isPM)
		{
			CaseFileVignette.GetInstance().lastChatLineText.color = new Color32(220, 22, 255, 255);
			CaseFileVignette.GetInstance().lastChatLineText.text = "Whisper from " + sender + ": " + message;
		}
		else
		{
			CaseFileVignette.GetInstance().lastChatLineText.color = Color.white;
			CaseFileVignette.GetInstance().lastChatLineText.text = sender + ": " + message;
		}
		CaseFileVignette.GetInstance().lastChatLineText.GetComponent<CanvasFader>().FadeIn(0, 0);
	}

	public void AddMessageToSelectedChannel(string msg)
	{
	}

	public void ShowChannel(string chanName)
	{
		if (string.IsNullOrEmpty(chanName))
		{
			return;
		}

		ChatChannel channel = null;
		bool found = chatClient.TryGetChannel(chanName, out channel);
		if (!found)
		{
			return;
		}

		chatRoomName = chanName;

		// Replaces the panel text with the channel's cached messages, then announces the join to
		// everyone in it.
		currentChanText.text = channel.ToStringMessages();
		stateText.text = chatRoomName;
		chatClient.PublishMessage(chatRoomName, "joined " + chatRoomName.ToUpper());
	}

	public void OpenDashboard()
	{
        Application.OpenURL("https://www.photonengine.com/en/Dashboard/Chat");
	}
}
