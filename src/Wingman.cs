using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The AI wingman of the desktop. A prompt leaves a hint waiting behind a pulsing badge; a forced
/// one opens at once. Opening a hint plays its voiceover and reports its "command", if any, to
/// MissionCenter. It stays hidden while the mission center is open.
/// </summary>
public class Wingman : MonoBehaviour
{
	private static Wingman instance;

	public CanvasFader badge;
	public CanvasFader messageBox;
	public Pulse pulse;
	public Text title;
	public Text message;
	public AudioSource audioSrc;
	public string idleMessage = "Standing by.";

	public JSONNode config;
	public bool isEnabled = true;
	public bool isOpen;
	public bool isRemoved;
	private bool forced;

	public static Wingman GetInstance()
	{
		return instance;
	}

	void Start()
	{
		instance = this;
	}

	public void Prompt(JSONNode c)
	{
		config = c;
		forced = false;
		isRemoved = false;
		Close();
		title.text = c["title"].Value.ToUpper();
		message.text = c["message"].Value;
		if (isEnabled)
		{
			badge.GlitchIn(0f);
			pulse.StartPulse();
		}
	}

	public void Force(JSONNode c)
	{
		Prompt(c);
		forced = true;
		if (isEnabled)
		{
			Open();
		}
	}

	public void OnClick()
	{
		if (isOpen)
		{
			Close();
		}
		else
		{
			Open();
		}
	}

	public void Open()
	{
		isOpen = true;
		forced = false;
		pulse.StopPulse();
		messageBox.GlitchIn(0f);
		if (config == null)
		{
			return;
		}
		if (!string.IsNullOrEmpty(config["voiceover"].Value))
		{
			MediaLoader.GetInstance().GetAudio(config["voiceover"].Value, OnVoiceoverLoaded, OnError);
		}
		if (config["command"] != null)
		{
			MissionCenter.GetInstance().RegisterSuccessfulCommand(config["command"]);
		}
	}

	public void Close()
	{
		isOpen = false;
		messageBox.GlitchOut(0f);
		audioSrc.Stop();
	}

	private void OnVoiceoverLoaded(AudioClip clip)
	{
		if (isOpen)
		{
			audioSrc.clip = clip;
			audioSrc.Play();
		}
	}

	private void OnError(string e)
	{
		Debug.LogError(e);
	}

	public void Disable()
	{
		isEnabled = false;
		Close();
		badge.Hide();
	}

	/// <summary>
	/// A forced hint that arrived while disabled opens now. A removed wingman stays hidden.
	/// </summary>
	public void Enable()
	{
		isEnabled = true;
		if (isRemoved)
		{
			return;
		}
		badge.GlitchIn(0f);
		if (forced)
		{
			Open();
		}
		else if (config != null && !isOpen)
		{
			pulse.StartPulse();
		}
	}

	/// <summary>
	/// No hint for this chapter: the badge stays, idle.
	/// </summary>
	public void Reset()
	{
		config = null;
		isRemoved = false;
		forced = false;
		Close();
		pulse.StopPulse();
		title.text = string.Empty;
		message.text = idleMessage;
	}

	/// <summary>
	/// The chapter is over: the hint is dropped and the badge hidden.
	/// </summary>
	public void Remove()
	{
		Reset();
		isRemoved = true;
		badge.GlitchOut(0f);
	}
}
