/*
 * Keeps one Photon client's room membership, per-player custom properties and custom room events
 * in step with the local mission, case file, hivemind and VPN state. Outgoing actions pack an
 * object array whose first element is a string tag and raise it as event 0x01, or 0x02 for mission
 * reloads. Every handler that AddEvents subscribes sees every event and acts only when that tag
 * matches, so tags and field order must match on both sides. Progress lists such as saved
 * objectives, VPNs and xks items live locally and are re-sent whole as player properties on each
 * change.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class PhotonController : Photon.MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one GetInstance returns.
	/// </summary>
	private static PhotonController instance;

	/// <summary>
	/// Set true by JoinRoom as soon as a join is requested, before Photon confirms it, and set
	/// false by QuitRoom and OnCreateRoom.
	/// </summary>
	public bool isInRoom;
	public bool isInHivemind;
	/// <summary>
	/// Set true by ReceiveEventMissionObjective for every event it is handed, before the tag is
	/// checked.
	/// </summary>
	public bool receivingResource;

	public bool activatePushToTalk;

	public PhotonView currentView;

	/// <summary>
	/// Voice objects that OnLeftRoom destroys and then clears.
	/// </summary>
	public List<GameObject> photonVoicePrefabs = new List<GameObject>();
	public PhotonVoiceSettings photonvoiceSettings;
	public MultiplayerPlayerRef currentPlayer;
	public string currenthivemindAddress;

	/// <summary>
	/// Searched by GetPlayerByName; incoming title, avatar and activity events find players here by
	/// nickname.
	/// </summary>
	public List<MultiplayerPlayerRef> ingamePlayers = new List<MultiplayerPlayerRef>();
	public List<PhotonPlayer> photonPlayers = new List<PhotonPlayer>();

	public int currentAudioGroupInt;

	[SerializeField] private bool isInShowRoom;
	[SerializeField] private MultiplayerPlayerRef playerRef;

	public List<string> completedMissionSaved;
	public List<string> completedObjectiveSaved;
	/// <summary>
	/// Local sets, kept free of duplicates, that hold progress shared through custom properties;
	/// QuitRoom clears them so a new room starts empty.
	/// </summary>
	public List<object> objectiveSavedIDs = new List<object>();
	public List<object> vpnSaved = new List<object>();
	public List<object> xksSaved = new List<object>();

	#region UnityMethods
	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Uses the PhotonView on the same GameObject when none was assigned.
		if (currentView == null)
		{
			currentView = GetComponent<PhotonView>();
		}
	}

	public static PhotonController GetInstance() { return instance; }

	#endregion

	void OnError(string e)
	{
		Debug.LogError(e);
	}

	#region CustomProperties

	/// <summary>
	/// Clears objective progress and the hivemind flag by writing null values. Only the keys in the
	/// table change, so case files, VPNs and other keys stay as they are.
	/// </summary>
	public void ResetCustomProperties()
	{
		ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
		myCustomProperties.Add("CompletedObjectives", null);
		myCustomProperties.Add("InHivemind", null);
		PhotonNetwork.player.SetCustomProperties(myCustomProperties);
	}

	/// <summary>
	/// Same as ResetCustomProperties but also nulls xksSaved and CaseFiles, four keys in all.
	/// VPNSaved, MissionId and the hivemind address keys are left untouched.
	/// </summary>
	public void HardResetCustomProperties()
	{
		ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
		myCustomProperties.Add("CompletedObjectives", null);
		myCustomProperties.Add("InHivemind", null);
		myCustomProperties.Add("xksSaved", null);
		myCustomProperties.Add("CaseFiles", null);
		PhotonNetwork.player.SetCustomProperties(myCustomProperties);
	}

	#endregion

	/// <summary>
	/// Unsubscribes first so no handler runs while shutting down. Properties are reset and the room
	/// event cache removed while still connected, because the disconnect comes last.
	/// </summary>
	void OnApplicationQuit()
	{
		RemoveEvents();
		ResetCustomProperties();
		PhotonNetwork.networkingPeer.OpRemoveCompleteCache();
		PhotonNetwork.Disconnect();
	}

	void OnDestroy()
	{
		PhotonNetwork.Disconnect();
	}

	#region PhotonController
	public void OnCreateRoom()
	{
		isInRoom = false;
	}

	/// <summary>
	/// Joins the named room or creates it with room for 4 players. The flag is set before the
	/// result arrives, so it reflects the request, not success.
	/// </summary>
	public virtual void JoinRoom(string s)
	{
		isInRoom = true;

		RoomOptions roomOptions = new RoomOptions();
		roomOptions.MaxPlayers = 4;
		PhotonNetwork.JoinOrCreateRoom(s, roomOptions, null);
	}

	#region RoomEvents
	/// <summary>
	/// Subscribes every handler to the shared OnEventCall delegate. Each handler filters by the tag
	/// in content[0], so every handler runs for every event.
	/// </summary>
	public void AddEvents()
	{
		PhotonNetwork.OnEventCall += this.ReceiveEventCase;
		PhotonNetwork.OnEventCall += this.ReceiveEventMissionObjective;
		PhotonNetwork.OnEventCall += this.ReceiveEventReloadNewMission;
		PhotonNetwork.OnEventCall += this.ReceiveEventReloadMission;
		PhotonNetwork.OnEventCall += this.ReceiveEventNewVPN;
		PhotonNetwork.OnEventCall += this.ReceiveEventShareXkeyscore;
		PhotonNetwork.OnEventCall += this.ReceiveEventHivemindExternalMapping;
		PhotonNetwork.OnEventCall += this.ReceiveEventNewActiveZone;
		PhotonNetwork.OnEventCall += this.ReceiveEventNewPlayerTitle;
		PhotonNetwork.OnEventCall += this.ReceiveEventNewPlayerAvatar;
		PhotonNetwork.OnEventCall += this.ReceiveEventActivityFeed;
	}

	/// <summary>
	/// Must mirror AddEvents; a handler missing here would keep receiving events after the room is
	/// left.
	/// </summary>
	void RemoveEvents()
	{
		PhotonNetwork.OnEventCall -= this.ReceiveEventCase;
		PhotonNetwork.OnEventCall -= this.ReceiveEventMissionObjective;
		PhotonNetwork.OnEventCall -= this.ReceiveEventNewVPN;
		PhotonNetwork.OnEventCall -= this.ReceiveEventShareXkeyscore;
		PhotonNetwork.OnEventCall -= this.ReceiveEventReloadNewMission;
		PhotonNetwork.OnEventCall -= this.ReceiveEventReloadMission;
		PhotonNetwork.OnEventCall -= this.ReceiveEventHivemindExternalMapping;
		PhotonNetwork.OnEventCall -= this.ReceiveEventNewActiveZone;
		PhotonNetwork.OnEventCall -= this.ReceiveEventNewPlayerTitle;
		PhotonNetwork.OnEventCall -= this.ReceiveEventNewPlayerAvatar;
		PhotonNetwork.OnEventCall -= this.ReceiveEventActivityFeed;
	}
	#endregion

	/// <summary>
	/// Unsubscribes before leaving so no late event reaches the handlers. It clears the local
	/// progress lists, which would otherwise be merged into the next room's properties, then leaves
	/// and disconnects.
	/// </summary>
	public void QuitRoom()
	{
		RemoveEvents();
		objectiveSavedIDs.Clear();
		vpnSaved.Clear();
		xksSaved.Clear();
		photonPlayers.Clear();
		PhotonNetwork.LeaveRoom(true);
		PhotonNetwork.Disconnect();
		isInRoom = false;
	}

	bool CheckIfRooms()
	{
		// True when the cached room list has at least one entry.
		if (PhotonNetwork.GetRoomList().Length <= 0) return false;
		else return true;
	}

	#region Callbacks
	public virtual void OnJoinedRoom() { }

	/// <summary>
	/// Destroys the voice objects made for the room and empties the list so none carry over to the
	/// next room.
	/// </summary>
	public virtual void OnLeftRoom()
	{
		foreach (GameObject g in photonVoicePrefabs)
		{
			Destroy(g);
		}
		photonVoicePrefabs.Clear();
	}
	#endregion

	#endregion

	#region Hivemind Interactions
	/// <summary>
	/// Marks this client as in the hivemind and records the zone as its current node. The master
	/// client, when in a room, also broadcasts the node so ReceiveEventNewActiveZone moves the
	/// others to the same zone.
	/// </summary>
	public void SetClientInHivemind(HivemindZone zone)
	{
		isInHivemind = true;
		ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
		myCustomProperties.Add("InHivemind", true);
		PhotonNetwork.player.SetCustomProperties(myCustomProperties);
		SetCurrentActiveHivemind(zone.address, zone.id, zone.status);
		if (isInRoom && PhotonNetwork.player.IsMasterClient)
		{
			ShareHivemindCurrentNode(zone.address, zone.id);
		}
	}

	/// <summary>
	/// Undoes SetClientInHivemind by nulling the flag and the three Current* keys, then clears the
	/// globe's active zone.
	/// </summary>
	public void RemoveClientFromHiveMind()
	{
		isInHivemind = false;
		ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
		myCustomProperties.Add("InHivemind", null);
		myCustomProperties.Add("CurrentAddress", null);
		myCustomProperties.Add("CurrentId", null);
		myCustomProperties.Add("CurrentStatus", null);
		PhotonNetwork.player.SetCustomProperties(myCustomProperties);
		HivemindView.GetInstance().globeLayer.SetActiveZone(null);
	}

	/// <summary>
	/// Serializes the case file with JsonUtility and re-emits it through SimpleJSON as a string. It
	/// goes under the single CaseFiles key, so each call replaces the one saved before.
	/// </summary>
	public void SaveCaseFileToPlayer(string caseId)
	{
		string casestr = JsonUtility.ToJson(PlayerController.GetInstance().GetCaseFile(caseId));
		JSONNode node = JSON.Parse(casestr);
		ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
		myCustomProperties.Add("CaseFiles", node.ToString());
		PhotonNetwork.player.SetCustomProperties(myCustomProperties);
	}

	/// <summary>
	/// Adds the id once and re-sends the whole list. Saving "a", "b", then "a" again leaves
	/// CompletedObjectives as ["a", "b"].
	/// </summary>
	public void SaveObjectiveCompleteToPlayer(string id)
	{

		if (!objectiveSavedIDs.Contains(id))
		{
			objectiveSavedIDs.Add(id);
		}
		ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
		myCustomProperties.Add("CompletedObjectives", objectiveSavedIDs.ToArray());
		PhotonNetwork.player.SetCustomProperties(myCustomProperties);
	}

	/// <summary>
	/// Writes ActiveAddress and ActiveId, keys separate from the Current* keys set by
	/// SetCurrentActiveHivemind.
	/// </summary>
	public void SaveHivemindProgressToPlayer(string address, int id)
	{
		ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
		myCustomProperties.Add("ActiveAddress", address);
		myCustomProperties.Add("ActiveId", id);
		PhotonNetwork.player.SetCustomProperties(myCustomProperties);
	}

	public void SetCurrentActiveHivemind(string address, int id, int status)
	{
		ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
		myCustomProperties.Add("CurrentAddress", address);
		myCustomProperties.Add("CurrentId", id);
		myCustomProperties.Add("CurrentStatus", status);
		PhotonNetwork.player.SetCustomProperties(myCustomProperties);
	}

	/// <summary>
	/// Same pattern as objectives: the VPN number is added once and the full VPNSaved array is
	/// re-sent.
	/// </summary>
	public void SaveVPNToPlayer(int vpn)
	{
		if (!vpnSaved.Contains(vpn))
		{
			vpnSaved.Add(vpn);
		}
		ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
		myCustomProperties.Add("VPNSaved", vpnSaved.ToArray());
		PhotonNetwork.player.SetCustomProperties(myCustomProperties);
	}

	#endregion

	#region MissionProgression
	/// <summary>
	/// Order matters: MissionId and the case file are written, the master's completed objectives
	/// are applied, and only then are others told to reload. With isNewMission true they get
	/// ReloadPlayerNewMission, otherwise ReloadPlayerMission; both arrive as event 0x02.
	/// </summary>
	public void ResetMissionIDMasterClient(bool isNewMission)
	{
		ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
		myCustomProperties.Add("MissionId", MissionCenter.GetInstance().activeChapter.chapterUID);
		PhotonNetwork.player.SetCustomProperties(myCustomProperties);
		SaveCaseFileToPlayer(MissionCenter.GetInstance().activeChapter.chapterUID);
		CaseFile.GetInstance().multiplayerRef.SetObjectiveCompletedFromMaster();
		if (isNewMission)
		{
			ShareReloadNewMission();
		}
		else
		{
			ShareReloadMission();
		}
	}
	#endregion

	#region CaseFile Exchange
	/// <summary>
	/// Tagged event whose node id sits at index 2, where ReceiveEventNewActiveZone reads it as an
	/// int.
	/// </summary>
	public void ShareHivemindCurrentNode(string address, int id)
	{
		object[] content = new object[] { "ShareHivemindCurrentNode", address, id };
		PhotonNetwork.RaiseEvent(0x01, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.Others, ForwardToWebhook = true });
	}

	/// <summary>
	/// Read by ReceiveEventHivemindExternalMapping, which also takes the zone id from index 2.
	/// </summary>
	public void ShareHivemindExternalMapping(string address, int id)
	{
		object[] content = new object[] { "ShareHivemindExternalMapping", address, id };
		PhotonNetwork.RaiseEvent(0x01, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.Others, ForwardToWebhook = true });
	}

	public void ShareObjectiveCompleted(string id)
	{
		object[] content = new object[] { "ShareObjective", id };

		PhotonNetwork.RaiseEvent(0x01, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.Others, ForwardToWebhook = true });
	}

	/// <summary>
	/// Sends the document fields in a fixed order that AttributeDocFileVal reads by position. It
	/// then saves the case file under the chapter UID outside the hivemind, or under the active
	/// zone address inside it. Inside with no active zone, nothing is saved.
	/// </summary>
	public void ShareCase(PlayerCaseFileDocument d)
	{
		object[] content = new object[] { d.uid, d.title, d.type, d.fileType, d.fileUrl, d.isNew };
		ShareCaseFile(content, string.Empty, "ShareCaseDocument");
		if (!isInHivemind)
		{
			SaveCaseFileToPlayer(MissionCenter.GetInstance().activeChapter.chapterUID);
		}
		else
		{
			if (HivemindView.GetInstance().globeLayer.activeZone != null && isInHivemind)
				SaveCaseFileToPlayer(HivemindView.GetInstance().globeLayer.activeZone.address);
		}
	}

	/// <summary>
	/// Eleven fields in the order AttributeCredFileVal unpacks (indexes 0 to 10); adding or moving
	/// one needs the same change there. Saving follows the same rule as the document overload.
	/// </summary>
	public void ShareCase(PlayerCaseFileCredentials c)
	{
		object[] content = new object[] { c.uid, c.targetName, c.targetPicture, c.type, c.mac, c.vendor, c.username, c.password, c.url, c.proxy, c.isNew };
		ShareCaseFile(content, string.Empty, "ShareCaseCredentials");
		if (!isInHivemind)
		{
			SaveCaseFileToPlayer(MissionCenter.GetInstance().activeChapter.chapterUID);
		}
		else
		{
			if (HivemindView.GetInstance().globeLayer.activeZone != null && isInHivemind)
				SaveCaseFileToPlayer(HivemindView.GetInstance().globeLayer.activeZone.address);
		}
	}

	/// <summary>
	/// Uses event code 0x02 and no webhook forwarding, unlike the 0x01 sharing events.
	/// </summary>
	public void ShareReloadNewMission()
	{
		object[] content = new object[] { "ReloadPlayerNewMission" };
		PhotonNetwork.RaiseEvent(0x02, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.Others });
	}

	public void ShareReloadMission()
	{
		object[] content = new object[] { "ReloadPlayerMission" };
		PhotonNetwork.RaiseEvent(0x02, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.Others });
	}

	/// <summary>
	/// Tells others and saves locally. Receivers read the vpn number at index 1 and match networks
	/// on the title at index 2.
	/// </summary>
	public void ShareFoundVPN(int vpn, string title)
	{
		object[] content = new object[] { "ShareVPN", vpn, title };
		PhotonNetwork.RaiseEvent(0x01, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.Others, ForwardToWebhook = true });
		SaveVPNToPlayer(vpn);
	}

	/// <summary>
	/// Receivers turn the item id into a resource whose value and title are both that id.
	/// </summary>
	public void ShareXkeyscore(string itemId)
	{
		object[] content = new object[] { "ShareXkeyscore", itemId };
		PhotonNetwork.RaiseEvent(0x01, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.Others, ForwardToWebhook = true });
		SaveXkeyscoreToPlayer(itemId);
	}

	public void SaveXkeyscoreToPlayer(string itemId)
	{

		if (!xksSaved.Contains(itemId))
		{
			xksSaved.Add(itemId);
		}
		ExitGames.Client.Photon.Hashtable myCustomProperties = new ExitGames.Client.Photon.Hashtable();
		myCustomProperties.Add("xksSaved", xksSaved.ToArray());
		PhotonNetwork.player.SetCustomProperties(myCustomProperties);
	}


	/// <summary>
	/// Wraps the payload as {type, c}, so receivers find the field array nested at index 1. The id
	/// argument is not used.
	/// </summary>
	public void ShareCaseFile(object[] c, string id, string type)
	{
		object[] content = new object[] { type, c };
		PhotonNetwork.RaiseEvent(0x01, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.Others, ForwardToWebhook = true });
	}


	#region PlayerPropertiesChanges

	/// <summary>
	/// Sent to All, so the sender's own handler applies the title too, as long as its name is in
	/// ingamePlayers.
	/// </summary>
	public void ShareChangeTitle(string titleUrl, string playerName)
	{
		object[] content = new object[] { "ShareChangeTitle", titleUrl, playerName };
		PhotonNetwork.RaiseEvent(0x01, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.All, ForwardToWebhook = true });
	}

	public void ShareChangeAvatar(string avatarUrl, string playerName)
	{
		object[] content = new object[] { "ShareChangeAvatar", avatarUrl, playerName };
		PhotonNetwork.RaiseEvent(0x01, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.All, ForwardToWebhook = true });
	}

	#endregion

	#region PhotonEvents
	/// <summary>
	/// Expects {tag, titleUrl, playerName}; unknown names are ignored.
	/// </summary>
	public void ReceiveEventNewPlayerTitle(byte eventcode, object content, int senderid)
	{
		object[] data = (object[])content;
		if (data[0].ToString() == "ShareChangeTitle")
		{
			MultiplayerPlayerRef p = GetPlayerByName((string)data[2]);
			if (p != null)
			{
				p.SetTitle((string)data[1]);
			}
		}
	}

	public void ReceiveEventNewPlayerAvatar(byte eventcode, object content, int senderid)
	{
		object[] data = (object[])content;
		if (data[0].ToString() == "ShareChangeAvatar")
		{
			MultiplayerPlayerRef p = GetPlayerByName((string)data[2]);
			if (p != null)
			{
				p.SetAvatar((string)data[1]);
			}
		}
	}

	/// <summary>
	/// Builds a resource from the shared id via AddNewResource.
	/// </summary>
	public void ReceiveEventShareXkeyscore(byte eventcode, object content, int senderid)
	{
		object[] data = (object[])content;
		if (data[0].ToString() == "ShareXkeyscore")
		{
			string xkeyscoreId = data[1].ToString();
			AddNewResource("xkeyscore", xkeyscoreId, xkeyscoreId);
		}
	}

	/// <summary>
	/// Handles only zones with status 0 whose id equals the int at index 2. Each such zone is left
	/// and reactivated, then unlocked, the signal scanner closed and the zone set as the hivemind
	/// mission; the loop does not stop at the first match.
	/// </summary>
	void ReceiveEventHivemindExternalMapping(byte eventcode, object content, int senderid)
	{
		object[] data = (object[])content;
		if (data[0].ToString() == "ShareHivemindExternalMapping")
		{
			foreach (HivemindZone hz in HivemindView.GetInstance().globeLayer.zones)
			{
				if (hz.id == (int)data[2] && hz.status == 0)
				{
					hz.Leave();
					hz.ActivateZone();
					HivemindView.GetInstance().UnlockZone(hz);
					HivemindView.GetInstance().signalScanner.Exit();
					HivemindView.GetInstance().SetHivemindMission(hz);
				}
			}
		}
	}

	/// <summary>
	/// Applies a teammate's completed objective locally. Missing or Optional objectives are
	/// ignored. Hidden ones complete without the vignette. Primary ones also advance progression,
	/// and a result of type "choice" enables the choice. The player is saved after any applied
	/// objective.
	/// </summary>
	void ReceiveEventMissionObjective(byte eventcode, object content, int senderid)
	{
		object[] data = (object[])content;
		receivingResource = true;
		if (data[0].ToString() == "ShareObjective")
		{
			string objectiveId = data[1].ToString();
			MissionObjective mo = MissionObjectiveController.GetInstance().GetObjectiveByID(objectiveId);
			if (mo != null && mo.type != MissionObjective.ObjectiveType.Optional)
			{
				mo.SetComplete();
				PlayerController.GetInstance().SetCompletedObjective(mo.id);
				if (mo.type != MissionObjective.ObjectiveType.Hidden)
				{
					MissionVignette.GetInstance().ObjectiveComplete(mo.description);
				}
				if (mo.type == MissionObjective.ObjectiveType.Primary)
				{
					MissionCenter.GetInstance().UpdateProgression();
				}
				if (mo.result["type"] != null && mo.result["type"].Value == "choice")
				{
					MissionCenter.GetInstance().EnableChoice(mo);
				}
				PlayerController.GetInstance().Save();
			}
		}
	}

	/// <summary>
	/// Unpacks the nested field array at index 1 by position and adds it as a shared entry, then
	/// notifies by its type.
	/// </summary>
	void ReceiveEventCase(byte eventcode, object content, int senderid)
	{
		object[] data = (object[])content;
		if (data[0].ToString() == "ShareCaseCredentials")
		{
			PlayerCaseFileCredentials creds = AttributeCredFileVal(data[1] as object[]);
			CaseFileVignette.GetInstance().AddCredentials(creds, true);
			PlayerNotification.GetInstance().SetInfo(null, creds.type, "credentials");
		}
		else if (data[0].ToString() == "ShareCaseDocument")
		{
			PlayerCaseFileDocument docs = AttributeDocFileVal(data[1] as object[]);
			CaseFileVignette.GetInstance().AddDocument(docs, true);
			PlayerNotification.GetInstance().SetInfo(null, docs.type, "document");
		}
	}
	/// <summary>
	/// Both reload handlers call the same two methods in the same order, differing only in the flag
	/// given to CheckIfMasterMission.
	/// </summary>
	void ReceiveEventReloadMission(byte eventcode, object content, int senderid)
	{
		object[] data = (object[])content;
		if (data[0].ToString() == "ReloadPlayerMission")
		{
			CaseFile.GetInstance().multiplayerRef.CheckIfMasterMission(false);
			CaseFile.GetInstance().multiplayerRef.UpdateMissionObjectives();
		}
	}
	public void ReceiveEventReloadNewMission(byte eventcode, object content, int senderid)
	{
		object[] data = (object[])content;
		if (data[0].ToString() == "ReloadPlayerNewMission")
		{
			CaseFile.GetInstance().multiplayerRef.CheckIfMasterMission(true);
			CaseFile.GetInstance().multiplayerRef.UpdateMissionObjectives();
		}
	}

	/// <summary>
	/// Accepts the VPN only if some network not yet visible has address text equal to the title at
	/// index 2. It adds one resource for the first such network and returns.
	/// </summary>
	void ReceiveEventNewVPN(byte eventcode, object content, int senderid)
	{
		object[] data = (object[])content;
		if (data[0].ToString() == "ShareVPN")
		{
			foreach (TurbineC2Network nw in TurbineC2Registry.GetInstance().networks)
			{
				if (!nw.isVisible)
				{
					if (nw.address.text == data[2].ToString())
					{
						AddNewResource("vpn", data[1].ToString(), data[2].ToString());
						return;
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike the external mapping handler, this matches zones by id only, whatever their status,
	/// and does not unlock them.
	/// </summary>
	void ReceiveEventNewActiveZone(byte eventcode, object content, int senderid)
	{
		object[] data = (object[])content;
		if (data[0].ToString() == "ShareHivemindCurrentNode")
		{
			foreach (HivemindZone hz in HivemindView.GetInstance().globeLayer.zones)
			{
				if (hz.id == (int)data[2])
				{
					hz.Leave();
					hz.ActivateZone();
					HivemindView.GetInstance().SetHivemindMission(hz);
				}
			}
		}
	}

	/// <summary>
	/// The uid joins chapter UID and value with no separator: chapter "c1" and value "42" give
	/// "c142". The same value in another chapter yields a different uid.
	/// </summary>
	public void AddNewResource(string type, string value, string title)
	{
		PlayerCaseFileResource r = new PlayerCaseFileResource();
		r.type = type;
		r.value = value;
		r.title = title;
		r.uid = MissionCenter.GetInstance().activeChapter.chapterUID + value;
		CaseFileVignette.GetInstance().AddResource(r);
		PlayerNotification.GetInstance().SetInfo(null, type, "resources");
	}

	/// <summary>
	/// Builds one credentials entry per element of the "credentials" array, copying each known
	/// field and marking every entry as new. An empty array returns an empty list.
	/// </summary>
	public List<PlayerCaseFileCredentials> AttributeCredsFileVal(JSONNode node)
	{
		List<PlayerCaseFileCredentials> newPlayerCreds = new List<PlayerCaseFileCredentials>();
		foreach (JSONNode c in node["credentials"].AsArray)
		{
			PlayerCaseFileCredentials tempCreds = new PlayerCaseFileCredentials();
			if (c["uid"].Value != null)
			{
				tempCreds.uid = c["uid"].Value;
			}
			if (c["targetName"].Value != null)
			{
				tempCreds.targetName = c["targetName"].Value;
			}
			if (c["targetPicture"].Value != null)
			{
				tempCreds.targetPicture = c["targetPicture"].Value;
			}
			if (c["type"].Value != null)
			{
				tempCreds.type = c["type"].Value;
			}
			if (c["mac"].Value != null)
			{
				tempCreds.mac = c["mac"].Value;
			}
			if (c["vendor"].Value != null)
			{
				tempCreds.vendor = c["vendor"].Value;
			}
			if (c["username"].Value != null)
			{
				tempCreds.username = c["username"].Value;
			}
			if (c["password"].Value != null)
			{
				tempCreds.password = c["password"].Value;
			}
			if (c["url"].Value != null)
			{
				tempCreds.url = c["url"].Value;
			}
			if (c["proxy"].Value != null)
			{
				tempCreds.proxy = c["proxy"].Value;
			}
			tempCreds.isNew = true;
			newPlayerCreds.Add(tempCreds);
		}
		return newPlayerCreds;
	}

	/// <summary>
	/// Same pattern as AttributeCredsFileVal for the "documents" array and its five fields.
	/// </summary>
	public List<PlayerCaseFileDocument> AttributeDocumentsFileVal(JSONNode node)
	{
		List<PlayerCaseFileDocument> newPlayerDocs = new List<PlayerCaseFileDocument>();
		foreach (JSONNode c in node["documents"].AsArray)
		{
			PlayerCaseFileDocument tempDoc = new PlayerCaseFileDocument();
			if (c["uid"].Value != null)
			{
				tempDoc.uid = c["uid"].Value;
			}
			if (c["title"].Value != null)
			{
				tempDoc.title = c["title"].Value;
			}
			if (c["type"].Value != null)
			{
				tempDoc.type = c["type"].Value;
			}
			if (c["fileType"].Value != null)
			{
				tempDoc.fileType = c["fileType"].Value;
			}
			if (c["fileUrl"].Value != null)
			{
				tempDoc.fileUrl = c["fileUrl"].Value;
			}
			tempDoc.isNew = true;
			newPlayerDocs.Add(tempDoc);
		}
		return newPlayerDocs;
	}

	/// <summary>
	/// Positional reverse of the credentials ShareCase overload: index 10 must be a bool and the
	/// rest strings, or the casts throw.
	/// </summary>
	PlayerCaseFileCredentials AttributeCredFileVal(object[] receivedObj)
	{
		return new PlayerCaseFileCredentials
		{
			uid = (string)receivedObj[0],
			targetName = (string)receivedObj[1],
			targetPicture = (string)receivedObj[2],
			type = (string)receivedObj[3],
			mac = (string)receivedObj[4],
			vendor = (string)receivedObj[5],
			username = (string)receivedObj[6],
			password = (string)receivedObj[7],
			url = (string)receivedObj[8],
			proxy = (string)receivedObj[9],
			isNew = (bool)receivedObj[10]
		};
	}

	/// <summary>
	/// Positional reverse of the document ShareCase overload; index 5 is the isNew bool.
	/// </summary>
	PlayerCaseFileDocument AttributeDocFileVal(object[] receivedObj)
	{
		return new PlayerCaseFileDocument
		{
			uid = (string)receivedObj[0],
			title = (string)receivedObj[1],
			type = (string)receivedObj[2],
			fileType = (string)receivedObj[3],
			fileUrl = (string)receivedObj[4],
			isNew = (bool)receivedObj[5]
		};
	}
	/// <summary>
	/// Sends the local nickname with the activity type, so receivers can find the sender by name.
	/// </summary>
	public void BroadcastEventActivityFeed(string type)
	{
		object[] content = new object[] { "ActivityFeed", PhotonNetwork.player.NickName, type };
		PhotonNetwork.RaiseEvent(0x01, content, true, new RaiseEventOptions { Receivers = ReceiverGroup.Others, ForwardToWebhook = true });
	}

	/// <summary>
	/// Pushes the activity type to the feed of the named player; names not in ingamePlayers are
	/// ignored.
	/// </summary>
	public void ReceiveEventActivityFeed(byte eventcode, object content, int senderid)
	{
		object[] data = (object[])content;
		if (data[0].ToString() == "ActivityFeed")
		{
			string pname = data[1].ToString();
			string type = data[2].ToString();
			MultiplayerPlayerRef playerbyname = GetPlayerByName(pname);
			if (playerbyname != null)
			{
				playerbyname.activityFeed.PushEvent(type);
			}
		}
	}

	/// <summary>
	/// Linear search on the displayed user name text. It returns the first match or null, so two
	/// players with the same name resolve to the earlier one in the list.
	/// </summary>
	public MultiplayerPlayerRef GetPlayerByName(string nickname)
	{

		foreach (MultiplayerPlayerRef p in ingamePlayers)
		{
			if (p.userNameTxt.text == nickname)
			{
				return p;
			}
		};

		return null;
	}

	#endregion
	#endregion
}
