/*
 * SetData copies a chapter's JSON fields, loads the officer sprite and names the object by its
 * uid. MissionTheater then sets the status, which drives the status label and the marker colour,
 * and decides whether a click launches the chapter through MissionCenter. Show and Hide flicker
 * the marker in or out, and the card shows the title and uid.
 */
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A chapter of a theater: its marker on the mission globe, its card, and its data (briefing,
/// presets, objectives, rewards) read by MissionCenter.
/// </summary>
public class MissionChapter : MonoBehaviour
{
	public enum Status { Locked, Available, Started, Complete }

	public string chapterUID;
	public string id;
	public string missionId;
	public string title;
	public string description;
	public string missionStatus;
	public string releaseDate;
	public string officer;
	public Sprite officerSprite;
	public JSONNode data;
	public JSONNode agencies;
	public MissionTheater theater;
	public Status status;
	public float chapterProgression;

	[Header("Components")]
	public CanvasGroup grp;
	public Image marker;
	public Text label;
	public Text statusLabel;
	public CanvasFader card;
	public Text cardTitle;
	public Text cardUID;

	public void SetData(JSONNode d, MissionTheater t)
	{
		data = d;
		theater = t;
		id = d["id"].Value;
		missionId = d["mission_id"].Value;
		chapterUID = d["uid"].Value;
		title = d["title"].Value;
		description = d["description"].Value;
		missionStatus = d["mission_status"].Value;
		releaseDate = d["release_date"].Value;
		officer = d["officer"].Value;
		// Resources.Load gives null when no sprite lies at that path.
		officerSprite = Resources.Load<Sprite>(d["officer_picture"].Value);
		agencies = d["agencies"];
		name = chapterUID;
		label.text = title.ToUpper();
	}

	public bool IsReleased()
	{
		// Reads the "status" field, not mission_status; only the exact value "released" counts.
		return data["status"].Value == "released";
	}

	public void SetStatus(Status s)
	{
		status = s;
		statusLabel.text = s.ToString().ToUpper();
	}

	public void Show()
	{
		grp.DOKill();
		// Three yoyo loops of 0.05 s run up, down and up again, so the flicker ends fully shown.
		grp.DOFade(1f, 0.05f).SetLoops(3, LoopType.Yoyo);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void Hide()
	{
		grp.DOKill();
		grp.DOFade(0f, 0.05f).SetLoops(3, LoopType.Yoyo);
		// Input goes off at once, while the fade is still running.
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	public void ShowCard()
	{
		cardTitle.text = title.ToUpper();
		cardUID.text = chapterUID;
		card.GlitchIn(0.2f);
	}

	public void HideCard()
	{
		card.GlitchOut(0f);
	}

	public void RefreshTheme(Theme t)
	{
		marker.color = status == Status.Complete ? t.successColor : t.baseColor;
	}

	/// <summary>
	/// A locked chapter, or a globe made non-interactive, ignores the click.
	/// </summary>
	public void OnClick()
	{
		if (MissionGlobe.GetInstance().interactable && status != Status.Locked)
		{
			MissionCenter.GetInstance().LaunchChapter(this);
		}
	}
}
