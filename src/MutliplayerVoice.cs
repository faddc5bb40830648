/*
 * Hands this voice component to the case file's multiplayer reference once at start, so it can
 * link to other clients' speakers.
 */
using UnityEngine;
using ExitGames.Client.Photon.Voice.PUN;
using ExitGames.Client.Photon.Voice;

public class MutliplayerVoice : Photon.MonoBehaviour
{
	public PhotonView view;
	public PhotonVoiceSpeaker speaker;
	public PhotonVoiceRecorder recorder;

	void Start()
	{
		SetViewID();
	}

	void Update()
	{

	}

	void SetViewID()
	{
		CaseFile.GetInstance().multiplayerRef.GetPhotonSpeakerOtherClients(this);
	}
}
