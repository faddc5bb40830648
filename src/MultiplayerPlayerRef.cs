/*
 * Drives one player's entry in a multiplayer panel. At start it applies the theme's leader colour
 * and picks the leader or user icon from whether the Photon player is master client. Avatar and
 * title images arrive later through loader callbacks. Each frame it checks voice playback and the
 * local voice detector and starts or stops the waveform bars only when those states change.
 */
using UnityEngine;
using UnityEngine.UI;
using PlayFab.ClientModels;
using PlayFab;
using System.Collections.Generic;

public class MultiplayerPlayerRef : Photon.MonoBehaviour
{
	/// <summary>
	/// Must be assigned before Start, since theming and the master-client check read it.
	/// </summary>
	public PhotonPlayer currentPlayer;
	public PhotonView currentView;
	public Image background;
	public Image icon;
	public Image avatar;
	public Image title;
	public Text userNameTxt;

	/// <summary>
	/// The talking and receiving flags record the last applied state, so the bars get start or stop
	/// calls only on a change.
	/// </summary>
	public bool isLogged;
	public bool isTalking;
	public bool isReceiving;

	public Sprite user;
	public Sprite leader;
	public Color colorLeader;

	public PhotonVoiceSpeaker speaker;
	public PhotonVoiceRecorder recorder;

	public string type;
	public MultiplayerPlayerActivityFeed activityFeed;

	public List<WaveformBar> audioSpeakWaveformBars = new List<WaveformBar>();

	private void Start()
	{
		RefreshTheme(GameController.GetInstance().theme);
		SetMasterClient();
	}

	void Update()
	{
		SetAnimsWhileSpeaking();
	}

	void SetAnimsWhileSpeaking()
	{
		if (currentView != null)
		{
			// Playback from the speaker marks this player as heard, whether the player is local or
			// remote.
			if (speaker != null && speaker.IsPlaying)
			{
				if (!isReceiving)
				{
					isReceiving = true;
					SetWaveAnim(true);
				}
			}
			else
			{
				if (isReceiving)
				{
					isReceiving = false;
					SetWaveAnim(false);
				}
			}

			if (recorder != null && recorder.VoiceDetector != null)
			{
				// Talking is only flagged for the local player.
				if (recorder.VoiceDetector.Detected && currentPlayer.IsLocal)
				{
					if (!isTalking)
					{
						isTalking = true;
						SetWaveAnim(true);
					}
				}
			}
			else
			{
				// This branch runs when there is no recorder or voice detector.
				if (isTalking)
				{
					isTalking = false;
					SetWaveAnim(false);
				}
			}
		}
	}

	void SetWaveAnim(bool isAnim)
	{
		foreach(WaveformBar w in audioSpeakWaveformBars)
		{
			if(isAnim)
			{
				w.StartAnim();
			} else
			{
				w.StopAnim();
			}
		}
	}

	public void SetMasterClient()
	{
		if (!currentPlayer.IsMasterClient)
		{
			SetAsUser();
		}
		else
		{
			SetAsLeader();
		}
	}

	public void SetAvatar(string a)
	{
		if (!string.IsNullOrEmpty(a))
		{
			// The image is shown at once and its sprite is filled in later by the load callback.
			MediaLoader.GetInstance().GetSprite(a, OnAvatarLoaded);
			avatar.gameObject.SetActive(true);
		}
		else
		{
			avatar.gameObject.SetActive(false);
		}
	}

	public void HideTitle()
	{
		title.gameObject.SetActive(false);
	}

	public void SetTitle(Sprite s)
	{
		// Entries whose type is "desktop" never show a title.
		if(s != null && type != "desktop")
		{
			title.sprite = s;
			title.gameObject.SetActive(true);
		} else
		{
			title.gameObject.SetActive(false);
		}
	}

    public void SetTitle(string titleID)
    {
        if(!string.IsNullOrEmpty(titleID) && type != "desktop")
        {
            // Looks up the catalog item whose id matches and loads its image; when none matches,
            // the title is left as it was.
            foreach (CatalogItem item in AgentProfile.GetInstance().GetAllCatalogItems())
            {
                if (titleID == item.ItemId)
                {
                    MediaLoader.GetInstance().GetSprite(item.ItemImageUrl, OnSpriteLoaded, OnTitleLoadError);
                    break;
                }
            }
        } else
        {
            HideTitle();
        }
        
    }

	void OnTitleLoadError(string e)
	{
		HideTitle();
	}

	void OnSpriteLoaded(Sprite s)
	{
		title.sprite = s;
		title.gameObject.SetActive(true);
	}

	void OnAvatarLoaded(Sprite s)
	{
		avatar.sprite = s;
	}

	public void SetAsLeader()
	{
		icon.sprite = leader;
		icon.color = colorLeader;
		userNameTxt.color = colorLeader;
	}

	public void SetAsUser()
	{
		icon.sprite = user;
		icon.color = Color.white;
		userNameTxt.color = Color.white;
	}

	public void RefreshTheme(Theme t)
	{
		// The new colour is stored for every entry but only reapplied here to a master-client
		// entry that is not "desktop".
		colorLeader = t.baseColor;
		if (currentPlayer.IsMasterClient && type != "desktop")
		{
			SetAsLeader();
		}
	}
}
