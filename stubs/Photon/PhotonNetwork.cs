// Stand-in for Photon PUN classic's PhotonNetwork: an in-process single-player server (connect, rooms with the local player as master, events, RPC routing); PUN callbacks reach the scene's MonoBehaviours by name on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class ServerSettings
{
	/// <summary>
	/// The AppID is a fixed value here, while PUN's ServerSettings is an asset loaded from
	/// Resources; ConnectUsingSettings only checks that it is not empty and sends it nowhere.
	/// </summary>
	public string AppID = "pun-local-app";
	public string ChatAppID = "chat-local-app";
}

public class NetworkingPeer
{
	// Drops every cached event and buffered RPC that the local player left in the room.
	public bool OpRemoveCompleteCache()
	{
		return PhotonNetwork.RemoveCache();
	}
}

public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);

	enum Net { Disconnected, Connecting, OnMaster, InLobby, Joining, Joined, Leaving, Disconnecting }

	public static EventCallback OnEventCall;
	public static AuthenticationValues AuthValues;
	public static bool autoJoinLobby;
	public static readonly ServerSettings PhotonServerSettings = new ServerSettings();
	public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

	static Net state;
	static Room room;
	static PhotonPlayer local = new PhotonPlayer(true);
	static readonly List<Room> rooms = new List<Room>();
	static readonly List<(int frame, int epoch, Action act)> queue = new List<(int, int, Action)>();
	static int epoch, lastFrame;

	static PhotonNetwork()
	{
		Engine.TweenUpdate += Deliver;
	}

	public static PhotonPlayer player { get { Sync(); return local; } }
	public static bool isMasterClient { get { Sync(); return room != null && state == Net.Joined && local.IsMasterClient; } }
	public static bool isNonMasterClientInRoom { get { return !isMasterClient && room != null && state == Net.Joined; } }
	public static PhotonPlayer masterClient { get { Sync(); return room == null ? null : room.players.FirstOrDefault(p => p.ID == room.masterId); } }
	public static PhotonPlayer[] otherPlayers { get { Sync(); return room == null ? new PhotonPlayer[0] : room.players.Where(p => !p.IsLocal).ToArray(); } }
	internal static int MasterId { get { return room == null ? 0 : room.masterId; } }

	public static bool ConnectUsingSettings(string gameVersion)
	{
		Sync();
		if (state != Net.Disconnected)
		{
			Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
			return false;
		}
		if (string.IsNullOrEmpty(PhotonServerSettings.AppID))
		{
			Debug.LogError("ConnectUsingSettings() failed: no AppID in PhotonServerSettings.");
			return false;
		}
		state = Net.Connecting;
		AuthenticationValues auth = AuthValues;
		Later(() =>
		{
			// The custom authentication service (PlayFab) answers with the user id it was given.
			string user;
			if (auth != null && auth.AuthType == CustomAuthenticationType.Custom && auth.parameters.TryGetValue("username", out user))
				auth.UserId = user;
			SendMono("OnConnectedToPhoton");
			ToMaster();
		});
		return true;
	}

	/// <summary>
	/// roomOptions and typedLobby are ignored in this stub, so MaxPlayers never limits a room,
	/// unlike PUN, which refuses a join into a full room.
	/// </summary>
	public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		Sync();
		if (state != Net.OnMaster && state != Net.InLobby)
		{
			Debug.LogError("JoinOrCreateRoom failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster. State: " + state);
			return false;
		}
		if (string.IsNullOrEmpty(roomName))
		{
			Debug.LogError("JoinOrCreateRoom failed. A roomname is required.");
			return false;
		}
		state = Net.Joining;
		Later(() =>
		{
			Room r = rooms.FirstOrDefault(x => x.Name == roomName);
			bool created = r == null;
			if (created)
				rooms.Add(r = new Room { Name = roomName });
			local.ID = r.nextActor++;
			r.players.Add(local);
			if (r.masterId == 0)
				r.masterId = local.ID;
			room = r;
			state = Net.Joined;
			if (created)
				SendMono("OnCreatedRoom");
			SendMono("OnJoinedRoom");
		});
		return true;
	}

	// With no player time-to-live, becoming inactive is the same as leaving.
	public static bool LeaveRoom(bool becomeInactive = true)
	{
		Sync();
		if (state != Net.Joined)
		{
			Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + state);
			return false;
		}
		state = Net.Leaving;
		Later(() =>
		{
			LeftRoom();
			SendMono("OnLeftRoom");
			ToMaster();
		});
		return true;
	}

	public static void Disconnect()
	{
		Sync();
		if (state == Net.Disconnected || state == Net.Disconnecting)
			return;
		epoch++;
		state = Net.Disconnecting;
		Later(() =>
		{
			bool wasInRoom = room != null;
			LeftRoom();
			state = Net.Disconnected;
			if (wasInRoom)
				SendMono("OnLeftRoom");
			SendMono("OnDisconnectedFromPhoton");
		});
	}

	// The lobby lists the server's rooms other than the one the client is in.
	public static RoomInfo[] GetRoomList()
	{
		Sync();
		return state == Net.InLobby ? rooms.Where(r => r != room).ToArray<RoomInfo>() : new RoomInfo[0];
	}

	public static bool CloseConnection(PhotonPlayer kickPlayer)
	{
		if (!isMasterClient)
		{
			Debug.LogError("CloseConnection: Only the masterclient can kick another player.");
			return false;
		}
		if (kickPlayer == null || kickPlayer.IsLocal || !room.players.Contains(kickPlayer))
		{
			Debug.LogError("CloseConnection: No such player connected!");
			return false;
		}
		// The player is only dropped from the room's list, unlike PUN, which sends the kicked
		// client an event that makes it disconnect.
		room.players.Remove(kickPlayer);
		return true;
	}

	public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
	{
		Sync();
		if (state != Net.Joined || eventCode >= 200)
		{
			Debug.LogWarning("RaiseEvent() failed. Your event is not being sent! Check if your are in a Room and the eventCode must be less than 200 (0..199).");
			return false;
		}
		// sendReliable and ForwardToWebhook are ignored. The default Others group reaches no one
		// here, because no other client exists. All, or MasterClient while the local player is
		// master, reaches only this client's OnEventCall, and only on the next frame.
		ReceiverGroup to = options != null ? options.Receivers : ReceiverGroup.Others;
		int sender = local.ID;
		if (to == ReceiverGroup.All || (to == ReceiverGroup.MasterClient && local.IsMasterClient))
		{
			object content = Copy(eventContent);
			Later(() => Dispatch(eventCode, content, sender));
		}
		return true;
	}

	internal static void Rpc(PhotonView view, string method, PhotonTargets target, object[] args)
	{
		Sync();
		if (state == Net.Disconnected || state == Net.Connecting)
		{
			Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
			return;
		}
		if (state != Net.Joined)
			Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + method + "\" gets executed locally only, if at all.");
		else if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered || target == PhotonTargets.AllBufferedViaServer)
			room.cache.Add(new object[] { local.ID, view, method, args });
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && local.IsMasterClient))
			view.Execute(method, args);
		else if (target == PhotonTargets.AllViaServer || target == PhotonTargets.AllBufferedViaServer)
		{
			object[] copy = (object[])Copy(args);
			Later(() => { if (view) view.Execute(method, copy); });
		}
	}

	internal static bool RemoveCache()
	{
		Sync();
		if (state != Net.Joined)
			return false;
		room.cache.RemoveAll(e => (int)e[0] == local.ID);
		return true;
	}

	static void ToMaster()
	{
		state = autoJoinLobby ? Net.InLobby : Net.OnMaster;
		SendMono(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
	}

	static void LeftRoom()
	{
		if (room == null)
			return;
		room.players.Remove(local);
		if (room.players.Count == 0)
			rooms.Remove(room);
		room = null;
		local.ID = -1;
	}

	static void Dispatch(byte code, object content, int sender)
	{
		if (OnEventCall == null)
			return;
		foreach (EventCallback h in OnEventCall.GetInvocationList())
		{
			try { h(code, content, sender); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}

	// What a receiver gets is a copy, as after the wire.
	static object Copy(object o)
	{
		if (o is Hashtable h)
		{
			var c = new Hashtable();
			foreach (var kv in h)
				c[kv.Key] = Copy(kv.Value);
			return c;
		}
		if (o is Array a)
		{
			var c = (Array)a.Clone();
			if (c is object[] objs)
				for (int i = 0; i < objs.Length; i++)
					objs[i] = Copy(objs[i]);
			return c;
		}
		return o;
	}

	static void SendMono(string method, object arg = null)
	{
		foreach (var g in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Select(m => m.gameObject).Distinct().ToList())
			if (g)
				g.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}

	static void Later(Action act)
	{
		queue.Add((Time.frameCount, epoch, act));
	}

	// Runs once per frame after Update: answers queued in an earlier frame arrive now.
	static void Deliver()
	{
		Sync();
		int n = queue.FindIndex(q => q.frame >= Time.frameCount);
		var due = queue.GetRange(0, n < 0 ? queue.Count : n);
		queue.RemoveRange(0, due.Count);
		foreach (var q in due)
			if (q.epoch == epoch)
				q.act();
	}

	// The engine's Reset starts a new session (frame count back to 0): a fresh client, no server state.
	static void Sync()
	{
		int f = Time.frameCount;
		if (f < lastFrame)
		{
			epoch++;
			queue.Clear();
			rooms.Clear();
			room = null;
			state = Net.Disconnected;
			local = new PhotonPlayer(true);
			OnEventCall = null;
			AuthValues = null;
		}
		lastFrame = f;
	}
}
