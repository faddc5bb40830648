using DG.Tweening;
using UnityEngine;

/// <summary>
/// Shares a case-file row (credentials or document) with the room. It shows only while sharing is
/// active, and a row is shared once.
/// </summary>
public class CommandCenterShareBtn : MonoBehaviour
{
	public bool isActive;

	private PlayerCaseFileCredentials credentials;
	private PlayerCaseFileDocument document;

	void Start()
	{
		if (!isActive)
		{
			SetVisible(false);
		}
	}

	public void SetCaseFileData(PlayerCaseFileCredentials c)
	{
		credentials = c;
		document = null;
	}

	public void SetCaseFileData(PlayerCaseFileDocument d)
	{
		document = d;
		credentials = null;
	}

	public void Activate()
	{
		isActive = true;
		SetVisible(true);
	}

	public void Deactivate()
	{
		isActive = false;
		SetVisible(false);
	}

	public void OnClick()
	{
		if (!isActive || !PhotonController.GetInstance().isInRoom)
		{
			return;
		}
		if (credentials != null)
		{
			PhotonController.GetInstance().ShareCase(credentials);
		}
		if (document != null)
		{
			PhotonController.GetInstance().ShareCase(document);
		}
		Deactivate();
	}

	private void SetVisible(bool visible)
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.DOKill();
		grp.DOFade(visible ? 1f : 0f, 0.2f);
		grp.interactable = visible;
		grp.blocksRaycasts = visible;
	}
}
