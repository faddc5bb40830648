using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The objective line on the desktop: the current objective, or a completed one for a few
/// seconds before the next current objective comes back.
/// </summary>
public class MissionObjectiveVignette : MonoBehaviour
{
	private static MissionObjectiveVignette instance;

	public CanvasFader fader;
	public Text header;
	public Text objective;
	public AudioSource audioSrc;
	public float completeDuration = 4f;

	public static MissionObjectiveVignette GetInstance()
	{
		return instance;
	}

	void Start()
	{
		instance = this;
	}

	/// <summary>
	/// An empty objective hides the line.
	/// </summary>
	public void SetObjective(string o, bool isComplete)
	{
		CancelInvoke("ShowCurrentObjective");
		if (string.IsNullOrEmpty(o))
		{
			Reset();
			return;
		}
		objective.text = o;
		if (isComplete)
		{
			header.text = "OBJECTIVE COMPLETE";
			audioSrc.Play();
			Invoke("ShowCurrentObjective", completeDuration);
		}
		else
		{
			header.text = "CURRENT OBJECTIVE";
		}
		fader.GlitchIn(0f);
	}

	private void ShowCurrentObjective()
	{
		SetObjective(MissionObjectiveController.GetInstance().GetCurrentObjective(), false);
	}

	public void Reset()
	{
		CancelInvoke("ShowCurrentObjective");
		header.text = string.Empty;
		objective.text = string.Empty;
		fader.GlitchOut(0f);
	}
}
