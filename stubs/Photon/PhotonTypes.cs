// Stand-in for Photon PUN classic's plain types (PhotonPlayer, rooms, options, targets, authentication values) and ExitGames' Hashtable/DebugLevel.
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon
{
	// A missing key reads as null, as Photon's Hashtable does.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; return TryGetValue(key, out v) ? v : null; }
			set { base[key] = value; }
		}
	}

	public enum DebugLevel : byte { OFF = 0, ERROR = 1, WARNING = 2, INFO = 3, ALL = 5 }
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public enum ReceiverGroup : byte { Others = 0, All = 1, MasterClient = 2 }

public enum CustomAuthenticationType : byte { Custom = 0, None = byte.MaxValue }

public class AuthenticationValues
{
	internal readonly Dictionary<string, string> parameters = new Dictionary<string, string>();
	public CustomAuthenticationType AuthType = CustomAuthenticationType.None;
	public string UserId;

	public AuthenticationValues() { }
	public AuthenticationValues(string userId) { UserId = userId; }

	public void AddAuthParameter(string key, string value)
	{
		parameters[key] = value;
	}
}

public class RaiseEventOptions
{
	public ReceiverGroup Receivers;
	public bool ForwardToWebhook;
}

public class RoomOptions
{
	public byte MaxPlayers;
}

public class TypedLobby
{
}

public class RoomInfo
{
	public string Name { get; internal set; }
}

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal readonly List<object[]> cache = new List<object[]>();
	internal int masterId, nextActor = 1;
}

public class PhotonPlayer
{
	public string NickName { get; set; } = "";
	public bool IsLocal { get; }
	public int ID { get; internal set; } = -1;
	public ExitGames.Client.Photon.Hashtable CustomProperties { get; } = new ExitGames.Client.Photon.Hashtable();
	public bool IsMasterClient { get { return ID > 0 && PhotonNetwork.MasterId == ID; } }

	internal PhotonPlayer(bool isLocal) { IsLocal = isLocal; }

	// Null values remove their key; only string keys are custom properties. expectedValues must all match
	// the current values, or nothing is set. No webhook exists, so webForward changes nothing.
	public bool SetCustomProperties(ExitGames.Client.Photon.Hashtable propertiesToSet, ExitGames.Client.Photon.Hashtable expectedValues = null, bool webForward = false)
	{
		if (propertiesToSet == null)
			return false;
		if (expectedValues != null && expectedValues.Any(e => !Equals(CustomProperties[e.Key], e.Value)))
			return false;
		foreach (var p in propertiesToSet)
		{
			if (!(p.Key is string))
				continue;
			if (p.Value == null)
				CustomProperties.Remove(p.Key);
			else
				CustomProperties[p.Key] = p.Value;
		}
		return true;
	}
}
