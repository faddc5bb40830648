// Stand-in for Photon Chat (ExitGames.Client.Photon.Chat): an in-process chat server routing channel and private messages between ChatClients; listener callbacks run from Service().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ExitGames.Client.Photon.Chat
{
	/// <summary>
	/// Photon Chat's ChatState has more stages, such as ConnectedToNameServer, Authenticated and
	/// ConnectingToFrontEnd; this stub reports only these, going from Authenticating straight to
	/// ConnectedToFrontEnd on the first Service call after Connect.
	/// </summary>
	public enum ChatState { Uninitialized, ConnectingToNameServer, Authenticating, ConnectedToFrontEnd, Disconnecting, Disconnected }

	public interface IChatClientListener
	{
		void DebugReturn(DebugLevel level, string message);
		void OnDisconnected();
		void OnConnected();
		void OnChatStateChange(ChatState state);
		void OnGetMessages(string channelName, string[] senders, object[] messages);
		void OnPrivateMessage(string sender, object message, string channelName);
		void OnSubscribed(string[] channels, bool[] results);
		void OnUnsubscribed(string[] channels);
		void OnStatusUpdate(string user, int status, bool gotMessage, object message);
	}

	public class ChatChannel
	{
		public readonly string Name;
		public readonly List<string> Senders = new List<string>();
		public readonly List<object> Messages = new List<object>();
		internal int limit;

		public ChatChannel(string name)
		{
			Name = name;
		}

		public int MessageCount { get { return Messages.Count; } }

		internal void Add(string sender, object message)
		{
			Senders.Add(sender);
			Messages.Add(message);
			if (limit > 0 && Messages.Count > limit)
			{
				Senders.RemoveAt(0);
				Messages.RemoveAt(0);
			}
		}

		public void ClearMessages()
		{
			Senders.Clear();
			Messages.Clear();
		}

		public string ToStringMessages()
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < Messages.Count; i++)
				sb.Append(Senders[i]).Append(": ").Append(Messages[i]).Append('\n');
			return sb.ToString();
		}
	}

	public class ChatClient
	{
		static readonly List<ChatClient> online = new List<ChatClient>();

		public int MessageLimit;
		/// <summary>
		/// Never read here: all clients meet in one in-process server, whereas Photon Chat connects
		/// to the region this names.
		/// </summary>
		public string ChatRegion = "EU";

		readonly IChatClientListener listener;
		readonly List<Action> inbox = new List<Action>();
		readonly Dictionary<string, ChatChannel> publicChannels = new Dictionary<string, ChatChannel>();
		readonly Dictionary<string, ChatChannel> privateChannels = new Dictionary<string, ChatChannel>();
		ChatState state = ChatState.Uninitialized;
		string userId;

		public ChatClient(IChatClientListener listener)
		{
			this.listener = listener;
		}

		bool CanChat { get { return state == ChatState.ConnectedToFrontEnd; } }

		void SetState(ChatState s)
		{
			state = s;
			listener.OnChatStateChange(s);
		}

		// The server knows one chat application: PhotonServerSettings.ChatAppID.
		public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
		{
			if (state != ChatState.Uninitialized && state != ChatState.Disconnected)
			{
				listener.DebugReturn(DebugLevel.WARNING, "Connect() ignored: client state is " + state);
				return false;
			}
			state = ChatState.ConnectingToNameServer;
			userId = authValues != null && !string.IsNullOrEmpty(authValues.UserId) ? authValues.UserId : Guid.NewGuid().ToString();
			inbox.Add(() =>
			{
				if (state != ChatState.ConnectingToNameServer)
					return;
				SetState(ChatState.Authenticating);
				// Only appId is checked; appVersion is not read, so clients of any version share
				// channels, whereas in Photon Chat a different app version keeps clients apart.
				if (string.IsNullOrEmpty(appId) || appId != PhotonNetwork.PhotonServerSettings.ChatAppID)
				{
					listener.DebugReturn(DebugLevel.ERROR, "Authentication failed: invalid AppId " + appId);
					SetState(ChatState.Disconnected);
					listener.OnDisconnected();
					return;
				}
				online.Add(this);
				SetState(ChatState.ConnectedToFrontEnd);
				listener.OnConnected();
			});
			return true;
		}

		// Delivers what arrived since the last call; what these callbacks cause arrives on the next call.
		public void Service()
		{
			Action[] batch = inbox.ToArray();
			inbox.Clear();
			foreach (Action a in batch)
				a();
		}

		public bool Subscribe(string[] channels)
		{
			if (!CanChat || channels == null || channels.Length == 0)
			{
				listener.DebugReturn(DebugLevel.ERROR, "Subscribe needs a connection to the front end and at least one channel.");
				return false;
			}
			inbox.Add(() =>
			{
				foreach (string c in channels)
					if (!publicChannels.ContainsKey(c))
						publicChannels[c] = new ChatChannel(c) { limit = MessageLimit };
				listener.OnSubscribed(channels, channels.Select(c => true).ToArray());
			});
			return true;
		}

		// The server sends the message to every subscriber of the channel, the sender included.
		public bool PublishMessage(string channelName, object message, bool forwardAsWebhook = false)
		{
			if (!CanChat || channelName == null || !publicChannels.ContainsKey(channelName))
			{
				listener.DebugReturn(DebugLevel.ERROR, "PublishMessage: not connected or not subscribed to channel " + channelName);
				return false;
			}
			string sender = userId;
			foreach (ChatClient c in online.Where(c => c.publicChannels.ContainsKey(channelName)).ToList())
				c.inbox.Add(() =>
				{
					ChatChannel ch;
					if (!c.publicChannels.TryGetValue(channelName, out ch))
						return;
					ch.Add(sender, message);
					c.listener.OnGetMessages(channelName, new[] { sender }, new[] { message });
				});
			return true;
		}

		// Reaches the connected user of that id, and comes back to the sender as its copy.
		public bool SendPrivateMessage(string target, object message)
		{
			if (!CanChat || string.IsNullOrEmpty(target))
			{
				listener.DebugReturn(DebugLevel.ERROR, "SendPrivateMessage: not connected or no target.");
				return false;
			}
			string sender = userId;
			List<ChatClient> to = online.Where(c => c.userId == target).ToList();
			if (!to.Contains(this))
				to.Add(this);
			foreach (ChatClient c in to)
			{
				string chan = c.userId + ":" + (c == this ? target : sender);
				c.inbox.Add(() =>
				{
					ChatChannel ch;
					if (!c.privateChannels.TryGetValue(chan, out ch))
						c.privateChannels[chan] = ch = new ChatChannel(chan) { limit = c.MessageLimit };
					ch.Add(sender, message);
					c.listener.OnPrivateMessage(sender, message, chan);
				});
			}
			return true;
		}

		public void Disconnect()
		{
			if (state == ChatState.Uninitialized || state == ChatState.Disconnected || state == ChatState.Disconnecting)
				return;
			online.Remove(this);
			state = ChatState.Disconnecting;
			inbox.Add(() =>
			{
				publicChannels.Clear();
				privateChannels.Clear();
				SetState(ChatState.Disconnected);
				listener.OnDisconnected();
			});
		}

		public bool TryGetChannel(string channelName, out ChatChannel channel)
		{
			channel = null;
			return channelName != null && (publicChannels.TryGetValue(channelName, out channel) || privateChannels.TryGetValue(channelName, out channel));
		}
	}
}
