using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A theater of operations on the mission globe: its marker, its stats and its chapters. A
/// chapter opens once it is released and the chapter before it is complete.
/// </summary>
public class MissionTheater : MonoBehaviour
{
	public string id;
	public string title;
	public string description;
	public string theaterType;
	public string realLifeInteractions;
	public string missionDifficulty;
	public string ambiance;
	public string introVideo;
	public Sprite iconTexture;
	public bool playable;
	public bool isActive;
	public List<MissionChapter> chapters = new List<MissionChapter>();

	[Header("Components")]
	public CanvasGroup grp;
	public Image icon;
	public Image marker;
	public Text label;

	public void SetData(JSONNode data)
	{
		id = data["id"].Value;
		title = data["title"].Value;
		description = data["description"].Value;
		theaterType = data["type"].Value;
		realLifeInteractions = data["real_life_interactions"].Value;
		missionDifficulty = data["difficulty"].Value;
		ambiance = data["ambiance"].Value;
		introVideo = data["intro_video"].Value;
		iconTexture = Resources.Load<Sprite>(data["icon"].Value);
		name = id;
		icon.sprite = iconTexture;
		label.text = title.ToUpper();
	}

	public void Show()
	{
		grp.DOKill();
		grp.DOFade(1f, 0.05f).SetLoops(3, LoopType.Yoyo);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void Hide()
	{
		grp.DOKill();
		grp.DOFade(0f, 0.05f).SetLoops(3, LoopType.Yoyo);
		grp.interactable = false;
		grp.blocksRaycasts = false;
		foreach (MissionChapter c in chapters)
		{
			c.Hide();
		}
	}

	/// <summary>
	/// Shows the chapter markers; the intro video plays the first time the theater is opened.
	/// </summary>
	public void Activate()
	{
		isActive = true;
		foreach (MissionChapter c in chapters)
		{
			c.Show();
		}
		if (!string.IsNullOrEmpty(introVideo) && !PlayerController.GetInstance().IsTheaterIntro(id))
		{
			PlayerController.GetInstance().SetTheaterIntro(id);
			PlayerController.GetInstance().Save();
			TutorialController.GetInstance().PlayMovie(introVideo);
		}
	}

	public void Deactivate()
	{
		isActive = false;
		foreach (MissionChapter c in chapters)
		{
			c.Hide();
		}
		HideChapterCard();
	}

	public string GetIntroVideo()
	{
		return introVideo;
	}

	/// <summary>
	/// The first open chapter not yet complete, or null when there is none.
	/// </summary>
	public MissionChapter GetNextChapter()
	{
		foreach (MissionChapter c in chapters)
		{
			if (c.status == MissionChapter.Status.Available || c.status == MissionChapter.Status.Started)
			{
				return c;
			}
		}
		return null;
	}

	public void HideChapterCard()
	{
		foreach (MissionChapter c in chapters)
		{
			c.HideCard();
		}
	}

	/// <summary>
	/// Recomputes each chapter's status from the player's missions; the theater is playable while
	/// one chapter is open.
	/// </summary>
	public void RefreshStatus()
	{
		bool previousComplete = true;
		playable = false;
		foreach (MissionChapter c in chapters)
		{
			MissionChapter.Status s;
			if (PlayerController.GetInstance().IsCompletedMission(c.chapterUID))
			{
				s = MissionChapter.Status.Complete;
			}
			else if (!c.IsReleased() || !previousComplete)
			{
				s = MissionChapter.Status.Locked;
			}
			else if (PlayerController.GetInstance().IsStartedMission(c.chapterUID))
			{
				s = MissionChapter.Status.Started;
			}
			else
			{
				s = MissionChapter.Status.Available;
			}
			c.SetStatus(s);
			previousComplete = s == MissionChapter.Status.Complete;
			if (s != MissionChapter.Status.Locked)
			{
				playable = true;
			}
		}
	}

	public void RefreshTheme(Theme t)
	{
		marker.color = t.altColor;
		foreach (MissionChapter c in chapters)
		{
			c.RefreshTheme(t);
		}
	}

	public void OnClick()
	{
		if (MissionGlobe.GetInstance().interactable && playable)
		{
			MissionCenter.GetInstance().SelectTheater(this);
		}
	}
}
