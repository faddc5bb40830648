using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player that an objective asks for a decision; a click opens the choice box.
/// </summary>
public class AIChoiceNotification : MonoBehaviour
{
	private static AIChoiceNotification instance;

	public CanvasFader fader;
	public Text title;
	public AudioSource audioSrc;
	public MissionObjective objective;

	public static AIChoiceNotification GetInstance()
	{
		return instance;
	}

	void Start()
	{
		instance = this;
	}

	public void SetChoice(MissionObjective o)
	{
		objective = o;
		title.text = o.result["config"]["title"].Value.ToUpper();
	}

	public void Show()
	{
		fader.GlitchIn(0f);
		audioSrc.Play();
	}

	public void Hide()
	{
		fader.GlitchOut(0f);
	}

	public void OnClick()
	{
		if (objective != null)
		{
			Hide();
			ChoiceEventBox.GetInstance().OpenChoice(objective);
		}
	}
}
