/*
 * Drives the mission-selection screen over the 3D globe. It loads theater definitions from JSON
 * assets and tracks a navigation depth (0 globe, 1 theater, 2 chapter, 3 briefing), which Back and
 * Escape unwind one level at a time while DOTween moves the earth and its container for each
 * level. Launching a chapter updates the chapter panels, player state, case file and briefing.
 * Commands go through RegisterSuccessfulCommand, which completes matching objectives, unlocks
 * content and recomputes progression. Other objects reach this component through the static
 * instance set in Start, and drag handlers rotate the earth and store its angles in the player
 * controller.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using SimpleJSON;

public class MissionCenter : MonoBehaviour {
	/// <summary>
	/// Assigned in Start, not Awake, so GetInstance returns null until this component's Start has
	/// run.
	/// </summary>
	private static MissionCenter instance;

	[Header("Mission Center")]
	// data from file
    public List<TextAsset> theatersData;
    /// <summary>
    /// Used in place of theatersData when the client build is Demo.
    /// </summary>
    public List<TextAsset> theatersDemo;

	// dynamically altered
    public List<MissionTheater> theaters;
    public MissionTheater activeTheater;
    public MissionChapter activeChapter;
    /// <summary>
    /// Navigation level: 0 globe, 1 theater selected, 2 chapter launched, 3 briefing open. Back
    /// reads it to choose which level to leave.
    /// </summary>
    public int depth;
    public bool isVisible;
    public bool briefingOpen;
    public bool isBriefingLoadingDone;
    /// <summary>
    /// Set by InitTheaters; the first FadeIn delays theater setup by 0.1 s, and later ones run it
    /// immediately.
    /// </summary>
    public bool isInit;

	// Components references
	[Header("Components")]
	public AudioSource audioSrc;
	public CanvasGroup grp;
	public TheaterCard theaterCard;
	public TheaterNav theaterNav;
	public TheaterInfo theaterInfo;
	public AgencyInfo agencyInfo;
	public ChapterInfo chapterInfo;
	public CanvasFader footer;
	public ChapterVignette chapterVignette;
    public AudioSource dragAudio;
    public CanvasFader statsPanel;
    public BriefingOfficer briefingOfficer;
    public BriefingDocument briefingDocument;
    public CanvasFader missionOptions;

	// events handling
	public float minDragY = -1.2f;
	Vector2 mouseOrigin = new Vector2 (0f, 0f);
	/// <summary>
	/// Loaded from the player's earth offset in FadeIn and written back unchanged on each drag
	/// step.
	/// </summary>
	float rotY = 0f;
    /// <summary>
    /// Local euler angles of the earth after the last drag; FadeOut keeps only the y component when
    /// leaving.
    /// </summary>
    Vector3 earthAngles = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Cleared when a chapter launches and restored by ResetGlobe, so the globe can't be spun while
	/// a chapter is open.
	/// </summary>
	bool draggable = true;

    Earth earth;
	Transform earthContainer;


	public static MissionCenter GetInstance () {
		return instance;
	}

	/// <summary>
	/// Starts hidden with zero alpha and no raycasts; FadeIn is what shows the UI.
	/// </summary>
	void Start () {
		instance = this;

		// init CanvasGroup to hide UI
		grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	void Update () {
		// Escape acts as Back only while the center is visible.
		if (isVisible && Input.GetKeyUp (KeyCode.Escape)) {
			Back ();
		}
	}

	// buttons
	public void Back () {
        // Unwinds one level: briefing (3) closes the briefing, chapter (2) returns to the theater,
        // theater (1) returns to the globe, and any other depth leaves the mission center.
        if (depth == 3) {
            QuitBriefing ();
        } else if (depth == 2) {
			BackToTheater ();
		} else if (depth == 1) {
			BackToGlobe ();
		} else {
			QuitMissionCenter ();
		}
	}

	public void Next () {
		// At chapter depth Next does nothing; at globe or theater depth it cycles theaters
		// forward.
		if (depth == 2) {
		} else if (depth <= 1) {
			SwitchTheater (1);
		}
	}

	public void Prev () {
		// Mirrors Next, cycling theaters backward.
		if (depth == 2) {
		} else if (depth <= 1) {
			SwitchTheater (-1);
		}
	}

	// theater selection
	private void SwitchTheater (int direction) {
        
		// With a theater active, finds its index, deactivates it and computes the neighbour index
		// with wrap-around. Example with 4 theaters: active at 3 and direction +1 gives 4, wrapped
		// to 0; active at 0 and direction -1 gives -1, wrapped to 3.
		if (activeTheater != null) {
			int t = 0;
			int u = 0;

			foreach (MissionTheater e in theaters) {
				if (e == activeTheater) {
					e.Deactivate ();
					// If activeTheater is not in the list, u stays 0 and no theater is
					// deactivated.
					u = t + direction;
					break;
				}
				t++;
			}

			if (u >= theaters.Count) {
				u = 0;
			}
			if (u < 0) {
				u = theaters.Count - 1;
			}
            // Only a playable neighbour is shown and selected; the search does not skip ahead to
            // the next playable theater.
            if(theaters[u].playable){
                activeTheater.Hide();
				theaters [u].Show ();
				SelectTheater (theaters [u]);
            }
		} else {
			// With no active theater the first one is selected, so the list must be non-empty.
			theaters [0].Show ();
			SelectTheater (theaters [0]);
		}

        // Tutorial item 2 is hidden once the player navigates between theaters.
        if(Singleton<QuickTutorialManager>.Instance.GetActiveItem()==2){
            Singleton<QuickTutorialManager>.Instance.Hide();
        }
	}

	private void PrevTheater () {

	}

	// open / close
	public void LoadMissionCenter () {
		// Theaters are built only on the first call; later calls reuse the list.
		if (theaters.Count == 0) {
            List<TextAsset> theatersDataCollection = theatersData;
            if(GameController.GetInstance().clientBuild==GameController.ClientBuild.Demo){
                theatersDataCollection = theatersDemo;
            }
            foreach( TextAsset theaterData in theatersDataCollection) {
                JSONNode theaterDataJSON = JSON.Parse(theaterData.text);
                // Theaters whose data status is "restricted" are skipped unless the player's
                // PlayFab id is in the developer access list.
                if(theaterDataJSON["data"]["status"].Value=="restricted" && !GameController.GetInstance().accessDeveloppersID.Contains(PlayerController.GetInstance().playFabId)){
                    continue;
                }
				// Only the "data" node is passed to the globe, which creates the MissionTheater.
				theaters.Add(MissionGlobe.GetInstance().CreateTheater(theaterDataJSON["data"]));
			}
		}
	}

	public void FadeIn () {
		Wingman.GetInstance().Disable();


		// Restores the player's saved earth offset and angles, so dragging continues from the
		// stored orientation.
		rotY = PlayerController.GetInstance().GetEarthOffset();
        earthAngles = PlayerController.GetInstance().GetEarthAngles();

		EarthWireframe.GetInstance().Hide();

		depth = 0;
		isVisible = true;
        // Earth and its parent container are cached lazily on first use.
        if(earth==null){
            earth = Earth.GetInstance();
        }
        if(earthContainer==null){
            earthContainer = earth.transform.parent;
        }
		CameraController.GetInstance ().ZoomAt (92f);
		earth.StopAutoAnim();
		// Running tweens on the same target are killed before a new one starts, so two rotations
		// never compete.
		DOTween.Kill(earthContainer, false);
        earthContainer.DOLocalRotate ( Vector3.zero, 0.4f).SetEase (Ease.OutQuad);
		DOTween.Kill(grp, false);
		grp.DOFade (1f, 0.2f);
		grp.interactable = true;
		grp.blocksRaycasts = true;
        // The first opening waits 0.1 s through WaitForInit before showing theaters; later
        // openings do it at once.
        if(!isInit){
            DelayInitTheaters();
        }else{
            InitTheaters();
        }
        EarthShadow.GetInstance().AnimScale(new Vector3(1.2f, 1.2f, 1f));
		EarthZoomFocus.GetInstance().AnimScale(new Vector3(1.4f, 1.4f, 1f));
		audioSrc.Play();

		AudioController.GetInstance().SwitchTrack ("alt");

        Singleton<QuickTutorialManager>.Instance.ShowItem(1, 1f);
        if(Singleton<QuickTutorialManager>.Instance.GetActiveItem()==2){
            Singleton<QuickTutorialManager>.Instance.HideItem(2);
        }
	}

	public void DelayInitTheaters () {
        // Stopping by name first keeps at most one pending WaitForInit even if this is called
        // twice.
        StopCoroutine("WaitForInit");
        StartCoroutine("WaitForInit");
	}

    IEnumerator WaitForInit () {
		yield return new WaitForSeconds (0.1f);
        InitTheaters ();
    }

	/// <summary>
	/// With no active theater every theater is shown and the earth turns to the first; otherwise
	/// only the active one is shown and the view turns to the active chapter, or to the theater
	/// when no chapter is set.
	/// </summary>
	public void InitTheaters () {
        isInit = true;
		if (!activeTheater) {
			foreach (MissionTheater e in theaters) {
				e.Show ();
			}
			RotateTo (theaters [0].transform);
		} else {
            activeTheater.Show();
            if (activeChapter != null) {
                RotateTo(activeChapter.transform);
            }else{
				RotateTo (activeTheater.transform);
            }
		}
	}

	/// <summary>
	/// Nested states are left first (BackToGlobe, then QuitBriefing further down), then the globe
	/// visuals are restored; completion of the container move calls OnFadeOutComplete.
	/// </summary>
	public void FadeOut () {
        Singleton<QuickTutorialManager>.Instance.HideItem(1);
        Singleton<QuickTutorialManager>.Instance.HideItem(2);
        
        BackToGlobe();
        
        EarthWireframe.GetInstance().Show();
        EarthHalo.GetInstance().FadeOut();
        if(earth==null){
            earth = Earth.GetInstance();
        }
        if(earthContainer==null){
            earthContainer = earth.transform.parent;
        }
		
		isVisible = false;
        // Cancels a pending delayed init so theaters are not shown again after closing.
        StopCoroutine("WaitForInit");

		CameraController.GetInstance().ResetZoom ();
		theaterInfo.Hide ();
		agencyInfo.Hide ();
		chapterInfo.FadeOut ();
		chapterVignette.FadeIn ();
        missionOptions.GlitchOut(0f);
        QuitBriefing();

		foreach (MissionTheater e in theaters) {
			if (e.isActive) {
				e.Deactivate ();
			}
			e.Hide ();
		}

		DOTween.Kill(earth, false);
        // Keeps only the yaw from the last drag, levelling pitch and roll: angles (20, 135, 5)
        // become (0, 135, 0).
        Vector3 freshEarthAngles = Vector3.zero;
        freshEarthAngles.y = earthAngles.y;
		earth.transform.DOLocalRotate (freshEarthAngles, 0.4f).SetEase (Ease.OutQuad);

		DOTween.Kill(earthContainer, false);
		earthContainer.DOScale (Vector3.one, 0.4f).SetEase (Ease.OutQuad);
		// Zero duration applies the tilt at once.
		earthContainer.DOLocalRotate (new Vector3(-30f, 0f, 0f), 0f).SetEase (Ease.OutQuad);
		earthContainer.DOLocalMove (new Vector3(0, 0, -3.5f), 0.4f).SetEase (Ease.OutQuad).OnComplete(OnFadeOutComplete);

		DOTween.Kill(grp, false);
		grp.DOFade (0f, 0.2f);
		grp.interactable = false;
		grp.blocksRaycasts = false;

		EarthShadow.GetInstance ().Show ();
		EarthShadow.GetInstance ().ResetScale ();
		EarthZoomFocus.GetInstance().ResetScale();
		EarthZoomFocus.GetInstance().FadeIn();
		audioSrc.Play();
        CameraController.GetInstance().UnblurEarth();

		AudioController.GetInstance ().SwitchTrack ("music");
        Wingman.GetInstance().Enable();
	}

    /// <summary>
    /// After the close animation ends, the earth resumes its auto animation and a "mission-started"
    /// command goes through objective matching, so objectives tied to that command can complete.
    /// </summary>
    public void OnFadeOutComplete () {
        Earth.GetInstance().StartAutoAnim();

        Dictionary<string, string> p = new Dictionary<string, string> ();
        p.Add("command", "mission-started");
        RegisterSuccessfulCommand ( p );
    }

	public void QuitMissionCenter () {
        OS.GetInstance().HideMission();
	}

	// rotate
	public void RotateTo ( Transform target ) {
		// Rotating the earth by the inverse of the target's local rotation undoes that rotation; a
		// marker turned 30° about y gives an earth rotation of -30° (330°).
		DOTween.Kill(earth.transform, false);
        earth.transform.DOLocalRotate ( Quaternion.Inverse(target.transform.localRotation).eulerAngles, 0.4f).SetEase (Ease.OutQuad);
	}

	// theater functions
	public void SelectTheater (MissionTheater t) {
		// Every theater is visited: the chosen one becomes active at depth 1 and fills the theater
		// card and info panel, and all others are hidden.
		foreach (MissionTheater e in theaters) {
			if (e == t) {
				depth = 1;
				activeTheater = e;
				if (!e.isActive) {
					e.Activate ();
				}

				theaterCard.QuickHide ();
				theaterCard.SetIcon (t.iconTexture);
				theaterCard.SetTitle (t.title);
				theaterCard.Full ();
				theaterCard.Show (0.1f);
				theaterNav.Show ();

				theaterInfo.QuickHide ();
				theaterInfo.SetStats (t.theaterType, t.realLifeInteractions, t.missionDifficulty, t.ambiance);
				theaterInfo.SetDescription (t.description);
                theaterInfo.SetVideo(t.GetIntroVideo());
				theaterInfo.Show (0.1f);

                // Turns to the theater's next chapter when there is one, otherwise to the theater
                // itself.
                MissionChapter c = e.GetNextChapter();
                if (Singleton<QuickTutorialManager>.Instance.GetActiveItem()==2) {
                    Singleton<QuickTutorialManager>.Instance.Show();
                }
                if (c != null) {
                    RotateTo(c.transform);
                } else {
                    RotateTo(e.transform);
                }
			} else {
				e.Hide ();
			}
		}

        // Runs after the loop even when t was not found in the list.
        Singleton<QuickTutorialManager>.Instance.ShowItem(2, 0f);
	}

    public void ResetGlobe () {
        // Restores the globe view shared by BackToTheater, BackToGlobe and AbortChapter: container
        // at unit scale, zero rotation and default position, chapter cards hidden, globe input and
        // dragging re-enabled, and briefing and mission options closed.
        CameraController.GetInstance ().UnblurEarth ();
        EarthHalo.GetInstance().FadeOut();

        
        draggable = true;
        
        DOTween.Kill(earthContainer, false);
        earthContainer.DOScale ( Vector3.one, 0.4f).SetEase (Ease.OutQuad);
        earthContainer.DORotate ( Vector3.zero, 0.4f).SetEase (Ease.OutQuad);
        earthContainer.DOLocalMove ( new Vector3(0, 0, -3.5f), 0.4f).SetEase (Ease.OutQuad);

		foreach (MissionTheater t in theaters) {
			t.HideChapterCard ();
		}

		EarthShadow.GetInstance ().Show ();
        EarthZoomFocus.GetInstance().FadeIn();

		MissionGlobe.GetInstance().interactable = true;
		footer.FadeIn (0.2f, 0f);
		chapterInfo.FadeOut ();
		chapterVignette.FadeIn ();
        QuitBriefing();
        missionOptions.GlitchOut(0f);
		audioSrc.Play();
        statsPanel.GlitchIn(0f);
	}

	public void BackToTheater () {
		depth = 1;
		agencyInfo.Hide ();
		theaterCard.Show (0f);
		theaterNav.Show ();
		theaterInfo.Show (0.2f);
        // Needs activeChapter set, which LaunchChapter does at depth 2. ResetGlobe below resets
        // only the container, so this earth rotation still runs.
        RotateTo (activeChapter.transform);
		ResetGlobe();
        QuitBriefing();

        if(Singleton<QuickTutorialManager>.Instance.GetActiveItem()==2){
            Singleton<QuickTutorialManager>.Instance.Hide();
        }
	}

	public void BackToGlobe () {
		depth = 0;
		// Active theaters are deactivated and every other theater is shown again.
		foreach (MissionTheater t in theaters) {
			if (t.isActive) {
				t.Deactivate ();
			} else {
				t.Show ();
			}
		}
		theaterCard.Empty ();
		theaterCard.Show (0f);
		theaterNav.Show ();
		theaterInfo.Hide ();
		agencyInfo.Hide ();
		ResetGlobe();
		// Cleared after the reset so a later SwitchTheater starts again from the first theater.
		activeTheater = null;

        if(Singleton<QuickTutorialManager>.Instance.GetActiveItem()==2){
            Singleton<QuickTutorialManager>.Instance.Hide();
        }
	}

    public void AbortChapter () {
        ResetGlobe();
        // Clearing the chapter makes a later LaunchChapter of the same chapter count as new and
        // reload its info.
        activeChapter = null;
        MissionObjectiveVignette.GetInstance().Reset();
        chapterVignette.SetChapter(null);
    }

    public void LaunchChapter ( MissionChapter c ) {
        // Moves to depth 2: blurs the earth, zooms and offsets the container, turns the earth to
        // the chapter and shows its card and panels.
        depth = 2;
		CameraController.GetInstance ().BlurEarth ();

        draggable = false;
		PhotonController.GetInstance().RemoveClientFromHiveMind();

		theaterInfo.Hide ();

        if(earth==null){
            earth = Earth.GetInstance();
        }
		DOTween.Kill(earthContainer, false);
		earthContainer.DOScale (new Vector3(1.6f, 1.6f, 1.6f), 0.4f).SetEase (Ease.OutQuad);
		earthContainer.DOLocalRotate (new Vector3(33, 40f, 0f), 0.4f).SetEase (Ease.OutQuad);
		earthContainer.DOLocalMove (new Vector3(2f, -2f, -3.5f), 0.4f).SetEase (Ease.OutQuad);
		DOTween.Kill(earth.transform, false);
		earth.transform.DOLocalRotate ( Quaternion.Inverse(c.transform.localRotation).eulerAngles, 0.4f).SetEase (Ease.OutQuad);

		c.ShowCard ();

		EarthShadow.GetInstance ().Hide ();
		EarthZoomFocus.GetInstance().FadeOut();

        // Chapter info, the briefing reset, the active mission and the wingman prompt are redone
        // only when switching to a different chapter; relaunching the same one keeps them.
        if(c!=activeChapter){
            activeChapter = c;
            UpdateChapterInfo (c);
            briefingDocument.Reset();
            PlayerController.GetInstance().SetActiveMission(c.chapterUID);
            // An incomplete chapter resumes the last wingman command if there is one; a complete
            // chapter resets the wingman.
            if(activeChapter.status!=MissionChapter.Status.Complete){
                JSONNode wingmanCmd = MissionObjectiveController.GetInstance().GetLastWingman();
                if(wingmanCmd!=null){
                    Wingman.GetInstance().Prompt(wingmanCmd);
                }else{
                    Wingman.GetInstance().Reset();
                }
            }else{
                Wingman.GetInstance().Reset();
            }
        }
        // Each entry of the chapter's "dictionary" array is added as a dictionary target on every
        // launch.
        foreach (JSONNode target in c.data["dictionary"].AsArray ) {
            PlayerController.GetInstance().AddDictionaryTarget(target.Value);
        }

		chapterInfo.FadeIn (0.2f);
		agencyInfo.Show (0.2f);
		chapterVignette.FadeOut ();

		MissionGlobe.GetInstance().interactable = false;
		footer.FadeOut (0f);

        EarthHalo.GetInstance().FadeIn();
        statsPanel.GlitchOut(0f);

        LaunchCaseFile(c);

        // The first launch of a chapter marks it started and opens the briefing, except for
        // calibration missions, which go straight to mission options. Later launches show mission
        // options. In a room the master client resets the mission ID, passing true on first start
        // and false otherwise.
        if(!PlayerController.GetInstance().IsStartedMission(c.chapterUID)) {
            if(c.missionStatus!="calibration"){
                PlayerController.GetInstance().SetStartedMission(c.chapterUID);
                // Falls back to the chapter's own theater so the mission vignette icon below can
                // be set.
                if(activeTheater==null){
                    activeTheater = c.theater;
                }
                if(PhotonController.GetInstance().isInRoom){
                    if(PhotonNetwork.player.IsMasterClient){
                        PhotonController.GetInstance().ResetMissionIDMasterClient(true);
                    }
                }
                            LaunchBriefing();
            }else{
                // skip briefing for calibration
                missionOptions.GlitchIn(0.2f);
            }
        }else{
            if(PhotonController.GetInstance().isInRoom){
                if(PhotonNetwork.player.IsMasterClient) {
                    PhotonController.GetInstance().ResetMissionIDMasterClient(false);
                }
            }
            missionOptions.GlitchIn(0.2f);
        }

        MissionObjectiveVignette.GetInstance().SetObjective( MissionObjectiveController.GetInstance().GetCurrentObjective(), false );
        
        if(activeTheater!=null){
		    MissionVignette.GetInstance().SetIcon (activeTheater.iconTexture);
        }
        
        CaseFileVignette.GetInstance().GetNewCaseFileNums();
        // Saves the player once, after the started and active-mission changes above.
        PlayerController.GetInstance().Save();

        Singleton<QuickTutorialManager>.Instance.HideAll();
    }

    private void LaunchCaseFile (MissionChapter c) {
        Debug.Log(c.chapterUID);
        // The case file is looked up by chapter UID, then loaded into the command center UI and
        // shown.
        PlayerCaseFile playerCaseFile = PlayerController.GetInstance().GetCaseFile(c.chapterUID);
        CaseFile.GetInstance().SetCaseFile(playerCaseFile);
        CaseFile.GetInstance().InitializeCommandCenterUI();
		CaseFile.GetInstance().ShowCaseFile ();
    }

    public void LaunchBriefing () {
        // Starts the loading slide only when slides exist, loading is not yet enabled and has not
        // finished; setting canCompleteLoading then stops it from starting again.
        if(briefingDocument.hasInstantiatedSlides && !briefingDocument.canCompleteLoading && !briefingDocument.hadCompletedLoading){
            briefingDocument.loadingSlide.Show();
            briefingDocument.loadingSlide.Load(4f, briefingDocument.slides, briefingDocument.OnLoadingComplete);
            briefingDocument.canCompleteLoading = true;
        }

        // Skipped if the briefing is already open; otherwise depth becomes 3 and the briefing is
        // filled from the active chapter's "presets" and "briefing" data, so activeChapter must be
        // set.
        if(!briefingOpen){
            briefingOpen = true;
            depth = 3;
            chapterInfo.FadeOut();
            briefingOfficer.Show(0.2f);
            briefingDocument.SetPresets ( activeChapter.data["presets"] );
            briefingDocument.SetData ( activeChapter.data["briefing"] );
            briefingDocument.Show(0.4f);
            agencyInfo.Hide();
            theaterCard.Hide();
            theaterNav.Hide();
            missionOptions.Hide();

            AudioController.GetInstance().FadeMusic(0.3f);
        }
    }

    public void QuitBriefing () {
        // Does nothing when no briefing is open, which lets FadeOut, ResetGlobe and BackToTheater
        // call it freely.
        if(briefingOpen){
            briefingOpen = false;
            // Chapter UI is restored only when leaving from depth 3; other callers set depth
            // themselves.
            if(depth==3){
                depth = 2;
                agencyInfo.Show(0f);
                theaterCard.Show(0f);
                theaterNav.Show();
                chapterInfo.FadeIn(0.2f);
            }
            
            briefingOfficer.Hide();
            briefingDocument.canCompleteLoading = false;
            briefingDocument.Hide();
            missionOptions.GlitchIn(0f);
            briefingOfficer.StopSpeak();
            AudioController.GetInstance().FadeInMusic();

            // In a room, a client that is not master leaves the mission center entirely after
            // closing the briefing.
            if(PhotonController.GetInstance().isInRoom){
                if(!PhotonNetwork.isMasterClient){
                    QuitMissionCenter();
                }
            }
        }
    }

    public void UpdateChapterInfo ( MissionChapter c ) {
        chapterInfo.SetTitle ( c.title );
        chapterInfo.SetIcon ( c.theater.iconTexture );
        chapterInfo.SetOfficer( c.officer );
        chapterInfo.SetDescription ( c.description );
        chapterInfo.SetMissionId ( c.missionId, c.id );
        chapterInfo.status = c.missionStatus;
        chapterInfo.isComplete = c.status == MissionChapter.Status.Complete;
        chapterInfo.releaseDate = c.releaseDate;
        // Objectives are cleared first; new primary, secondary and hidden lists are set only for
        // chapters whose data status is "released".
        MissionObjectiveController.GetInstance().ClearObjectives();

        if(c.data["status"].Value=="released"){
            chapterInfo.SetPrimaryObjectives(c.data["objectives"]["primary"]);
            chapterInfo.SetSecondaryObjectives(c.data["objectives"]["secondary"]);
            chapterInfo.SetHiddenTriggers(c.data["objectives"]["hidden"]);
        }
        agencyInfo.InitAgencies(c.agencies);
        briefingOfficer.SetOfficer ( c.officer );
        briefingOfficer.SetOfficerImage ( c.officerSprite );
        briefingOfficer.SetMissionId ( c.chapterUID );

        MissionVignette.GetInstance().SetChapter(c);
        CaseFileVignette.GetInstance().SetChapter(c);

        chapterVignette.SetChapter(c);

        // Progress is computed at end of frame through DelayedProgressUpdate, after the objective
        // panels are set.
        StartCoroutine("DelayedProgressUpdate");
    }

    /// <summary>
    /// Selects the first chapter, across all theaters, whose UID matches; with no match the state
    /// stays unchanged.
    /// </summary>
    public void SetDefaultChapter ( string chapterUID ) {
        foreach (MissionTheater t in theaters) {
            foreach (MissionChapter c in t.chapters) {
                if(c.chapterUID==chapterUID){
                    activeTheater = t;
                    activeChapter = c;
                    UpdateChapterInfo ( c );
                    return;
                }
            }
        }
    }

    IEnumerator DelayedProgressUpdate () {
        yield return new WaitForEndOfFrame();
        UpdateProgression ();
    }

    public void OnAPIError ( string e ) {
        Debug.LogError(e);
    }

    public void RegisterSuccessfulCommand ( Dictionary<string, string> p ) {
        // method compatible with Wingman command
        string jsonString = "{";
        int i = 0;
        foreach( KeyValuePair<string, string> kvp in p ) {
            // A comma goes before each pair except the first.
            if(i>0){
                jsonString += ",";
            }
            jsonString += "\"" + kvp.Key + "\":\"" + kvp.Value + "\"";
            i++;
        }
        jsonString += "}";
        JSONNode jsonNode = JSON.Parse(jsonString);
        RegisterSuccessfulCommand(jsonNode);
    }

    public void RegisterSuccessfulCommand ( JSONNode p ) {
        Debug.Log("RegisterSuccessfulCommand");
        // 1 get objectives (not completed, with much, return array of one or more)
        List<MissionObjective> currentObjectives = MissionObjectiveController.GetInstance().GetSuccessfulObjectives(p);
        if(currentObjectives.Count>0){
            foreach ( MissionObjective objective in currentObjectives ) {
                // 2 Set objective complete (chapter, client)
                objective.SetComplete();
                PlayerController.GetInstance().SetCompletedObjective(objective.id);
                if(PhotonController.GetInstance().isInRoom){
                    PhotonController.GetInstance().ShareObjectiveCompleted(objective.id);
                    PhotonController.GetInstance().SaveObjectiveCompleteToPlayer(objective.id);
                }
                // 3 check if objective is unlocking content
                if(objective.result["type"]!=null){
                    // 3.1 content = kb
                    if(objective.result["type"].Value=="xkeyscore"){
                        string kbKey = objective.result["config"]["playfab_item_id"].Value;
                        string kbDescription = objective.result["config"]["description"].Value;
                        string kbVoiceOver = objective.result["config"]["voiceover"].Value;
                        XkeyscoreView.GetInstance().UnlockItem(kbKey, false, kbDescription, kbVoiceOver);

                        if(PhotonController.GetInstance().isInRoom){
                            PhotonController.GetInstance().ShareXkeyscore(kbKey);
                        }

                        // Cleared after every xkeyscore unlock, whether or not the client is in a
                        // room.
                        PhotonController.GetInstance().receivingResource = false;
                    }
                    // 3.2 content = choice (when new mission wants results of previous mission)
                    if(objective.result["type"].Value=="choice"){
                        EnableChoice(objective);
                    }
                    // 3.3 content = wingman (object comes from wingman command data)
                    if(objective.result["type"].Value=="wingman"){
                        JSONNode config = objective.result["config"];
                        // The config's "force" flag chooses Force over Prompt.
                        if(config["force"].AsBool){
                            Wingman.GetInstance().Force(config);
                        }else{
                            Wingman.GetInstance().Prompt(config);
                        }
                    }
                    // 3.4 content = dictionary update
                    if(objective.result["type"].Value=="dictionary"){
                        JSONNode config = objective.result["config"];
                        PlayerController.GetInstance().AddDictionaryTarget(config["dictionary-key"].Value);
                    }

                }
                // 3. Update globe objective indicators
                if(objective.type!=MissionObjective.ObjectiveType.Hidden){
                    // Hidden objectives are not reported on the globe vignette; only primary ones
                    // change progression.
                    MissionVignette.GetInstance().ObjectiveComplete(objective.description);
                }
                if(objective.type==MissionObjective.ObjectiveType.Primary){
                    UpdateProgression();
                }
            }
            PlayerController.GetInstance().Save();
        }
    }

    public void EnableChoice ( MissionObjective objective ) {
        // The objective stays pending while the choice notification waits for the player.
        PlayerController.GetInstance().SetPendingObjective(objective.id);

        AIChoiceNotification.GetInstance().SetChoice(objective);
        AIChoiceNotification.GetInstance().Show();
    }

    public void OnPlayFabError ( string e ) {
        Debug.LogError(e);
    }

    public void UpdateProgression () {
        float progress = MissionObjectiveController.GetInstance().GetObjectiveProgression();
        // Completion runs once: when progress is exactly 1 and the chapter is not yet Complete, it
        // shows the completion box with rewards, marks the chapter and player mission complete,
        // clears shared saved objective IDs and refreshes every theater's status. Progress is
        // pushed to all displays either way, so activeChapter must be set.
        if (progress == 1 && activeChapter.status!=MissionChapter.Status.Complete) {
            Wingman.GetInstance().Remove();
            MissionCompleteBox.GetInstance().SetIcon(activeChapter.theater.iconTexture);
            MissionCompleteBox.GetInstance().SetRewards(activeChapter.data["rewards"]);
            MissionCompleteBox.GetInstance().AnimIn();
            activeChapter.SetStatus(MissionChapter.Status.Complete);
            PlayerController.GetInstance().SetCompletedMission(activeChapter.chapterUID);
            PhotonController.GetInstance().objectiveSavedIDs.Clear();
            foreach (MissionTheater t in theaters) {
				t.RefreshStatus ();
			}
        }

        activeChapter.chapterProgression = progress;
        chapterInfo.SetProgress ( progress );
        chapterVignette.SetProgress ( progress );
        MissionVignette.GetInstance().SetProgress(progress);
        
        Debug.Log("PROGRESSION = " + progress);
    }

	// earth handling
	public void OnDragStart () {
        // Records the pointer start only while dragging is allowed.
        if(draggable){
            mouseOrigin.x = Input.mousePosition.x;
            mouseOrigin.y = Input.mousePosition.y;
        }
	}

	public void OnDrag () {
        if(draggable){
			// Deltas since the previous drag event; the origin is reset after each step, so
			// rotation is incremental.
			float deltaX = mouseOrigin.x - Input.mousePosition.x;
			float deltaY = mouseOrigin.y - Input.mousePosition.y;

            // protect north pole with double rotation
            // save position before rotation...
            Vector3 prevEarthRotation = Earth.GetInstance().transform.eulerAngles;

            // Vertical drag pitches around world right at 3.5 × Deg2Rad degrees per pixel: a 10 px
            // move turns about 0.61°.
            Earth.GetInstance().transform.Rotate ( Vector3.right, -deltaY * 3.5f * Mathf.Deg2Rad, Space.World );
            // ... then revert back if north is too low
            if(Earth.GetInstance().north.position.y<minDragY) {
                Earth.GetInstance().transform.eulerAngles = prevEarthRotation;
            }

            // Horizontal drag spins around the earth's own up axis, expressed in world space.
            Earth.GetInstance().transform.Rotate ( Earth.GetInstance().transform.up, deltaX * 3.5f * Mathf.Deg2Rad, Space.World );
        
            earthAngles = Earth.GetInstance().transform.localEulerAngles;

            mouseOrigin.x = Input.mousePosition.x;
            mouseOrigin.y = Input.mousePosition.y;

			if (!dragAudio.isPlaying) {
				dragAudio.Play ();
			}

            // Orientation is stored on every drag step, so it survives closing and reopening.
            PlayerController.GetInstance().SetEarthPosition(rotY, earthAngles);
        }
	}

    public void RefreshTheme ( Theme t ) {
		foreach (MissionTheater e in theaters) {
			// Each theater gets the theme, and the halo takes its alt color.
			e.RefreshTheme (t);
		}

		EarthHalo.GetInstance().SetColor(t.altColor);
    }
}
