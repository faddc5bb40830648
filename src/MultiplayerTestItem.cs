/*
 * Keeps one tradeable item's background colour in sync with trade activity. A Photon event with
 * code 15 or a finished cloud script trade puts the background back to the colour it had at start,
 * and a finished trade also asks every client to refresh its inventory by RPC.
 */
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using SimpleJSON;
using PlayFab.Json;
using UnityEngine.UI;

public class MultiplayerTestItem : Photon.MonoBehaviour
{
	public Text title;
	public RawImage bg;
	public string itemID;
	public PhotonView currentView;
	public Color normalColor;
	public Color tradeColor;

	private void Start()
	{
		// Captured in Start, so whatever colour the background had then becomes the one restored
		// later.
		normalColor = bg.color;
		tradeColor = Color.blue;
	}

	void OnEnable()
	{
		// The handler is added each time the object is enabled and removed only when the
		// application quits.
		PhotonNetwork.OnEventCall += ReceiveEvent;
	}

	void OnApplicationQuit()
	{
		PhotonNetwork.OnEventCall -= ReceiveEvent;
	}

	void ReceiveEvent(byte eventcode, object content, int senderid)//OnPhotonEvent
	{
		// Any other event code is ignored.
		if (eventcode == 15)//ck.itemtrade
		{
			string[] items = (object[])content as string[];
			bg.color = normalColor;
		}
	}

	public void OnCompleteTrade(ExecuteCloudScriptResult result)
	{
		JSONNode data = JSON.Parse(JsonWrapper.SerializeObject(result.FunctionResult));
		// Uses the current player's PhotonView to call RefreshInventory on all clients, the local
		// one included.
		PhotonController.GetInstance().currentPlayer.photonView.RPC("RefreshInventory", PhotonTargets.All, new object[] { });
		bg.color = normalColor;
	}

	private static void OnErrorShared(PlayFabError error)
	{
		Debug.Log(error.GenerateErrorReport());
	}
}
