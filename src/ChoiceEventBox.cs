using System.Collections.Generic;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The decision box of a "choice" objective result. Config: title, description and choices, each
/// with id, title, preview (shown when picked) and outcome (written to the terminal once
/// confirmed). A confirmed choice is saved as a completed objective under its id, so later
/// objectives can require it, clears the pending objective and is reported to MissionCenter as
/// {"command":"choice","-id":id}. A debug choice (DebugConsole) saves and reports nothing.
/// </summary>
public class ChoiceEventBox : MonoBehaviour
{
	private static ChoiceEventBox instance;

	public CanvasGroup grp;
	public CanvasFader choiceFader;
	public Text terminal;
	public Text title;
	public Text description;
	public Text previewResult;
	public Button choiceObj;
	public Transform choiceContainer;
	public List<Button> choices;
	public bool isDebugChoice;
	public float closeDelay = 4f;

	private JSONNode config;
	private MissionObjective objective;
	private int selected = -1;

	public static ChoiceEventBox GetInstance()
	{
		return instance;
	}

	void Start()
	{
		instance = this;
		grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	public void OpenChoice(MissionObjective o)
	{
		objective = o;
		isDebugChoice = false;
		ResetPreviewResult();
		terminal.gameObject.SetActive(false);
		choiceFader.FadeIn(0f, 0f);
		InitChoice(o.result["config"]);
		FadeIn();
	}

	public void InitChoice(JSONNode c)
	{
		config = c;
		title.text = c["title"].Value.ToUpper();
		description.text = c["description"].Value;
		foreach (Button b in choices)
		{
			Destroy(b.gameObject);
		}
		choices.Clear();
		int i = 0;
		foreach (JSONNode n in c["choices"].AsArray)
		{
			Button b = Instantiate(choiceObj, choiceContainer);
			b.GetComponent<Text>().text = n["title"].Value.ToUpper();
			int index = i;
			b.onClick.AddListener(() => PreviewChoice(index));
			choices.Add(b);
			i++;
		}
	}

	public void PreviewChoice(int i)
	{
		selected = i;
		previewResult.text = config["choices"][i]["preview"].Value;
	}

	public void ResetPreviewResult()
	{
		selected = -1;
		previewResult.text = string.Empty;
	}

	/// <summary>
	/// Does nothing until a choice is picked.
	/// </summary>
	public void Confirm()
	{
		if (selected < 0)
		{
			return;
		}
		JSONNode choice = config["choices"][selected];
		choiceFader.FadeOut(0f);
		terminal.gameObject.SetActive(true);
		terminal.text = "> " + choice["title"].Value + "\n" + choice["outcome"].Value;

		if (!isDebugChoice && objective != null)
		{
			PlayerController.GetInstance().SetCompletedObjective(choice["id"].Value);
			PlayerController.GetInstance().RemovePendingObjective(objective.id);
			PlayerController.GetInstance().Save();
			Dictionary<string, string> p = new Dictionary<string, string>();
			p.Add("command", "choice");
			p.Add("-id", choice["id"].Value);
			MissionCenter.GetInstance().RegisterSuccessfulCommand(p);
		}
		objective = null;
		Invoke("FadeOut", closeDelay);
	}

	public void FadeIn()
	{
		CancelInvoke("FadeOut");
		grp.DOKill();
		grp.DOFade(1f, 0.2f);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void FadeOut()
	{
		grp.DOKill();
		grp.DOFade(0f, 0.2f);
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
}
