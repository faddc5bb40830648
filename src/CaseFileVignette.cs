using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The case file's badge on the desktop: the active chapter, the count of unopened items, the
/// new-stuff popup and the last chat line. Items found or received go through it into the
/// active case file (the hivemind zone's inside the hivemind, else the chapter's).
/// </summary>
public class CaseFileVignette : Vignette
{
	private static CaseFileVignette instance;

	public Text counter;
	public CanvasFader counterBadge;
	public CanvasFader newStuffPopUp;
	public Text lastChatLineText;
	public float popUpDuration = 4f;
	public int count;

	public static CaseFileVignette GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		// The chat toast fades through a CanvasFader on the line itself.
		if (lastChatLineText.GetComponent<CanvasFader>() == null)
		{
			lastChatLineText.gameObject.AddComponent<CanvasFader>();
		}
	}

	public override void SetChapter(MissionChapter c)
	{
		base.SetChapter(c);
		GetNewCaseFileNums();
	}

	public void ModifyCounter(int n)
	{
		count = Mathf.Max(0, count + n);
		RefreshCounter();
	}

	/// <summary>
	/// Recounts the unopened credentials and documents of the active case file.
	/// </summary>
	public void GetNewCaseFileNums()
	{
		count = 0;
		string caseId = GetCaseId();
		if (caseId != null)
		{
			PlayerCaseFile file = PlayerController.GetInstance().GetCaseFile(caseId);
			foreach (PlayerCaseFileCredentials c in file.credentials)
			{
				if (c.isNew)
				{
					count++;
				}
			}
			foreach (PlayerCaseFileDocument d in file.documents)
			{
				if (d.isNew)
				{
					count++;
				}
			}
		}
		RefreshCounter();
	}

	private void RefreshCounter()
	{
		counter.text = count.ToString();
		if (count > 0)
		{
			counterBadge.FadeIn(0f, 0.2f);
		}
		else
		{
			counterBadge.FadeOut(0f);
		}
	}

	public void ActivateNewStuffPopUp()
	{
		newStuffPopUp.GlitchIn(0f);
		CancelInvoke("HideNewStuffPopUp");
		Invoke("HideNewStuffPopUp", popUpDuration);
	}

	private void HideNewStuffPopUp()
	{
		newStuffPopUp.GlitchOut(0f);
	}

	/// <summary>
	/// isShared is true for items a partner shared (the caller notifies); items found here are
	/// notified now.
	/// </summary>
	public void AddCredentials(PlayerCaseFileCredentials c, bool isShared)
	{
		string caseId = GetCaseId();
		if (caseId == null)
		{
			Debug.LogWarning("CaseFileVignette: no active case for credentials " + c.uid);
			return;
		}
		PlayerController.GetInstance().AddCaseFileCredentials(caseId, c);
		PlayerController.GetInstance().Save();
		CaseFile.GetInstance().AddCredentials(c);
		if (!isShared)
		{
			PlayerNotification.GetInstance().SetInfo(null, c.type, "credentials");
		}
	}

	public void AddDocument(PlayerCaseFileDocument d, bool isShared)
	{
		string caseId = GetCaseId();
		if (caseId == null)
		{
			Debug.LogWarning("CaseFileVignette: no active case for document " + d.uid);
			return;
		}
		PlayerController.GetInstance().AddCaseFileDocument(caseId, d);
		PlayerController.GetInstance().Save();
		CaseFile.GetInstance().AddDocument(d);
		if (!isShared)
		{
			PlayerNotification.GetInstance().SetInfo(null, d.type, "document");
		}
	}

	public void AddResource(PlayerCaseFileResource r)
	{
		string caseId = GetCaseId();
		if (caseId == null)
		{
			Debug.LogWarning("CaseFileVignette: no active case for resource " + r.uid);
			return;
		}
		PlayerController.GetInstance().AddCaseFileResource(caseId, r);
		PlayerController.GetInstance().Save();
		CaseFile.GetInstance().resourcesRef.InitResources();
	}

	/// <summary>
	/// The hivemind zone's address inside the hivemind, else the chapter's UID; null with neither.
	/// </summary>
	public string GetCaseId()
	{
		if (PhotonController.GetInstance().isInHivemind && HivemindView.GetInstance().globeLayer.activeZone != null)
		{
			return HivemindView.GetInstance().globeLayer.activeZone.address;
		}
		if (chapter != null)
		{
			return chapter.chapterUID;
		}
		return null;
	}
}
