using SimpleJSON;
using UnityEngine;

/// <summary>
/// The room side of the command center. The master publishes its chapter's completed objectives;
/// partners follow the master's chapter ("MissionId"), take in its case file ("CaseFiles") and
/// complete what it completed ("CompletedObjectives"), all from the master's custom properties.
/// </summary>
public class CommandCenterMultiplayer : MonoBehaviour
{
	/// <summary>
	/// Hands a voice object's speaker and recorder to the badge of the player on the same view.
	/// </summary>
	public void GetPhotonSpeakerOtherClients(MutliplayerVoice v)
	{
		PhotonController.GetInstance().photonVoicePrefabs.Add(v.gameObject);
		foreach (MultiplayerPlayerRef p in PhotonController.GetInstance().ingamePlayers)
		{
			if (p.currentView == v.view)
			{
				p.speaker = v.speaker;
				p.recorder = v.recorder;
			}
		}
	}

	public void SetObjectiveCompletedFromMaster()
	{
		foreach (MissionObjective o in MissionObjectiveController.GetInstance().objectives)
		{
			if (o.isComplete)
			{
				PhotonController.GetInstance().SaveObjectiveCompleteToPlayer(o.id);
			}
		}
	}

	public void CheckIfMasterMission(bool isNew)
	{
		PhotonPlayer master = PhotonNetwork.masterClient;
		if (master == null || master.IsLocal)
		{
			return;
		}
		string missionId = master.CustomProperties["MissionId"] as string;
		if (string.IsNullOrEmpty(missionId))
		{
			return;
		}
		MissionChapter active = MissionCenter.GetInstance().activeChapter;
		if (active == null || active.chapterUID != missionId)
		{
			MissionCenter.GetInstance().SetDefaultChapter(missionId);
			PlayerController.GetInstance().SetActiveMission(missionId);
		}
		if (isNew)
		{
			PlayerController.GetInstance().SetStartedMission(missionId);
		}

		string caseFile = master.CustomProperties["CaseFiles"] as string;
		if (!string.IsNullOrEmpty(caseFile))
		{
			JSONNode node = JSON.Parse(caseFile);
			foreach (PlayerCaseFileCredentials c in PhotonController.GetInstance().AttributeCredsFileVal(node))
			{
				CaseFileVignette.GetInstance().AddCredentials(c, true);
			}
			foreach (PlayerCaseFileDocument d in PhotonController.GetInstance().AttributeDocumentsFileVal(node))
			{
				CaseFileVignette.GetInstance().AddDocument(d, true);
			}
		}
		PlayerController.GetInstance().Save();
	}

	public void UpdateMissionObjectives()
	{
		PhotonPlayer master = PhotonNetwork.masterClient;
		object[] ids = master == null ? null : master.CustomProperties["CompletedObjectives"] as object[];
		if (ids == null || MissionCenter.GetInstance().activeChapter == null)
		{
			return;
		}
		foreach (object id in ids)
		{
			MissionObjective o = MissionObjectiveController.GetInstance().GetObjectiveByID(id.ToString());
			if (o != null && !o.isComplete)
			{
				o.SetComplete();
				PlayerController.GetInstance().SetCompletedObjective(o.id);
				if (o.type != MissionObjective.ObjectiveType.Hidden)
				{
					MissionVignette.GetInstance().ObjectiveComplete(o.description);
				}
			}
		}
		PlayerController.GetInstance().Save();
		MissionCenter.GetInstance().UpdateProgression();
	}
}
