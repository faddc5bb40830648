/*
 * Fills and shows the mission center's chapter panel. Callers set its texts through the setters,
 * and set the fields status, isComplete and releaseDate directly. Objective lists from config go
 * through RegisterObjectives into MissionObjectiveController, which holds them. RefreshObjectives
 * rebuilds the lists from that controller's whole collection, so it also shows objectives
 * registered elsewhere. It runs after each registration, each SetProgress and each FadeIn, so the
 * status fields should be set before those calls.
 */
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chapter panel of the mission center: identity, officer, progress, and the objective lists.
/// Setting the objectives registers them with MissionObjectiveController, already complete when
/// the player's save says so.
/// </summary>
public class ChapterInfo : MonoBehaviour
{
	public CanvasGroup grp;
	public Text title;
	public Image icon;
	public Text officer;
	public Text description;
	public Text missionId;
	public Text statusLabel;
	public Text progressLabel;
	public Image progress;
	public Text primaryObjectives;
	public Text secondaryObjectives;

	public string status;
	public bool isComplete;
	public string releaseDate;

	void Start()
	{
		// The panel starts invisible and ignores input until FadeIn.
		grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	public void FadeIn(float delay)
	{
		gameObject.SetActive(true);
		RefreshObjectives();
		grp.DOKill();
		// From the current alpha, three 0.05 s yoyo steps (to 1, back, to 1) end at alpha 1; input
		// is enabled at once, even during the delay.
		grp.DOFade(1f, 0.05f).SetLoops(3, LoopType.Yoyo).SetDelay(delay);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void FadeOut()
	{
		grp.DOKill();
		// The same three-step glitch ends at alpha 0, while input goes off immediately.
		grp.DOFade(0f, 0.05f).SetLoops(3, LoopType.Yoyo);
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	public void SetTitle(string t)
	{
		title.text = t.ToUpper();
	}

	public void SetIcon(Sprite s)
	{
		icon.sprite = s;
	}

	public void SetOfficer(string o)
	{
		officer.text = "OFFICER: <b>" + o.ToUpper() + "</b>";
	}

	public void SetDescription(string d)
	{
		description.text = d;
	}

	public void SetMissionId(string mission, string chapter)
	{
		missionId.text = "MISSION " + mission.ToUpper() + " / CHAPTER " + chapter.ToUpper();
	}

	public void SetProgress(float p)
	{
		// The percentage is floored: p = 0.999 shows 99% and p = 0.456 shows 45%.
		progressLabel.text = Mathf.FloorToInt(p * 100f) + "%";
		progress.DOKill();
		progress.DOFillAmount(p, 0.5f).SetEase(Ease.InOutQuad);
		RefreshObjectives();
	}

	public void SetPrimaryObjectives(JSONNode list)
	{
		RegisterObjectives(list, MissionObjective.ObjectiveType.Primary);
	}

	public void SetSecondaryObjectives(JSONNode list)
	{
		RegisterObjectives(list, MissionObjective.ObjectiveType.Optional);
	}

	public void SetHiddenTriggers(JSONNode list)
	{
		RegisterObjectives(list, MissionObjective.ObjectiveType.Hidden);
	}

	/// <summary>
	/// A choice still pending in the save is offered again.
	/// </summary>
	private void RegisterObjectives(JSONNode list, MissionObjective.ObjectiveType type)
	{
		foreach (JSONNode n in list.AsArray)
		{
			MissionObjective o = new MissionObjective(n, type);
			// Completion is set before registering, so the controller receives the objective
			// already complete.
			if (PlayerController.GetInstance().IsCompletedObjective(o.id))
			{
				o.SetComplete();
			}
			MissionObjectiveController.GetInstance().RegisterObjective(o);
			if (PlayerController.GetInstance().IsPendingObjective(o.id))
			{
				MissionCenter.GetInstance().EnableChoice(o);
			}
		}
		RefreshObjectives();
	}

	/// <summary>
	/// Lists the registered objectives by type (hidden triggers are not listed) and the chapter's
	/// state.
	/// </summary>
	public void RefreshObjectives()
	{
		string primary = string.Empty;
		string secondary = string.Empty;
		foreach (MissionObjective o in MissionObjectiveController.GetInstance().objectives)
		{
			// An open objective reads "[ ] description" and a done one "[X] description".
			string line = (o.isComplete ? "[X] " : "[ ] ") + o.description + "\n";
			if (o.type == MissionObjective.ObjectiveType.Primary)
			{
				primary += line;
			}
			else if (o.type == MissionObjective.ObjectiveType.Optional)
			{
				secondary += line;
			}
		}
		primaryObjectives.text = primary;
		secondaryObjectives.text = secondary;

		if (isComplete)
		{
			statusLabel.text = "COMPLETE";
		}
		else if (MissionObjectiveController.GetInstance().objectives.Count == 0 && !string.IsNullOrEmpty(releaseDate))
		{
			statusLabel.text = "RELEASE: " + releaseDate.ToUpper();
		}
		else
		{
			// status must be set by this point, since ToUpper needs a non-null string.
			statusLabel.text = status.ToUpper();
		}
	}
}
