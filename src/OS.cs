/*
 * Coordinates the desktop shell as a singleton that other scripts reach through GetInstance. Boot
 * tracks the login page, fades in the login view and has the assistant speak. Access starts a
 * session: it staggers the earth, desktop and location panel in by the given delay, loads profile,
 * firewall and inventory data, hides the intro nav and opens the welcome screen and tutorial.
 * Shutdown plays those visuals out and saves the player last. The Show/Hide pairs swap a
 * full-screen section (mission center, faction war, profile) with the desktop and keep
 * sectionVisible in step, while theme and setting changes reach child objects through
 * BroadcastMessage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SimpleJSON;

public class OS : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so GetInstance returns null to any caller that runs before this object's
	/// Start.
	/// </summary>
	private static OS instance;

	public DesktopBackground bg;
	public Earth earth;
	public Desktop desktop;
	public MissionCenter missionCenter;
	public Nav mainNav;

	/// <summary>
	/// Set to true only by Access. Nothing in this class sets it back to false.
	/// </summary>
	public bool isStarted = false;
	public CanvasGroup introNav;
	/// <summary>
	/// True while the mission center, faction war or profile covers the desktop. The matching Hide
	/// methods clear it.
	/// </summary>
	public bool sectionVisible = false;

		/// <summary>
		/// Ping to the production URL, created in Access. The TestPing coroutine yields each frame
		/// until the ping reports isDone.
		/// </summary>
		public Ping testAPI;

    public static OS GetInstance(){
			return instance;
		}

		void Start(){
				instance = this;
				// Looked up only when the field is not already assigned, so an existing reference
				// is kept.
				if (grp == null) {
					grp = GetComponent<CanvasGroup> ();
				}
		}

		/// <summary>
		/// Blocks input on this canvas while the application window is unfocused. The null check
		/// covers focus events that arrive before Start has run.
		/// </summary>
		void OnApplicationFocus(bool hasFocus){
			if (grp != null) {
					grp.interactable = hasFocus;
			}
		}

		private CanvasGroup grp;

    /// <summary>
    /// A null theme falls back to the game's default theme. A video background takes precedence
    /// over the static mainBackground.
    /// </summary>
    public void LoadTheme(Theme t){
			if (t == null) {
					t = GameController.GetInstance().GetDefaultTheme();
			}

				if (t != null && t.videoBackground != null) {
					bg.SetVideo (t.videoBackground);
				} else if (t != null) {
					bg.SetBackground (t.mainBackground);
				}

        if (t.particles != null){
            ParticleController.GetInstance().PlaySkinParticles(t.particles);
        }

				earth.SetMaterial (t.earthMaterial, t.wireframeMaterial);

				// Every child that has a RefreshTheme(Theme) method receives the theme; SpecialBtn
				// is one of them. DontRequireReceiver keeps children without that method from
				// raising errors.
				gameObject.BroadcastMessage("RefreshTheme", t, SendMessageOptions.DontRequireReceiver);

				CameraController.GetInstance ().Glitch ();
    }

	public void ChangeTerminalFontSize(int size){
		gameObject.BroadcastMessage("SetTerminalFontSize", size, SendMessageOptions.DontRequireReceiver);
	}

	public void ChangeHost(){
		gameObject.BroadcastMessage("UpdateHost", SendMessageOptions.DontRequireReceiver);
	}

		public void RefreshNav(){
			// Reaches only objects under mainNav, not the whole OS hierarchy.
			mainNav.gameObject.BroadcastMessage("RefreshNav", SendMessageOptions.DontRequireReceiver);
			VirtualLocation.GetInstance ().RefreshStatus ();
		}

    public void Boot(){
        //analytic
        AnalyticsController.GetInstance().TrackPageView("/Login");

        LoginController.GetInstance().FadeIn(0);

        OSAI.GetInstance ().Speak (2, 0);
    }

    /// <summary>
    /// delay is passed to each intro animation so that they start together once it has elapsed.
    /// </summary>
    public void Access(float delay){
			isStarted = true;

			//analytic
			AnalyticsController.GetInstance().TrackPageView("/Home");

				TranslationController.GetInstance().GetTranslation("sfuzzer_report");

				Dictionary<string, string> p = new Dictionary<string, string> ();
				// Sends an empty parameter set. Both callbacks only log, so the outcome does not
				// change the session.
				APIController.GetInstance ().Request ("/sfuzzer", p, this.TestAPI, this.ErrorAPI);

			earth.AnimIn (delay);
			desktop.FadeIn (delay, 2);
			VirtualLocation.GetInstance ().FadeIn (delay);

				OSAI.GetInstance ().Speak (1, delay);

				AgentProfile.GetInstance ().LoadCatalog ();
				AgentProfile.GetInstance ().LoadCatalogBundle ();
				AgentProfile.GetInstance ().LoadCatalogFoxacid ();
				AgentProfile.GetInstance ().LoadStats ();

				bg.FadeIn ();

				FirewallView.GetInstance ().currentVPN = "localhost";
				FirewallView.GetInstance ().LoadDebuffInventory ();

				testAPI = new Ping (APIController.GetInstance ().prodUrl);
				StartCoroutine (TestPing ());

				// Fully hides the intro nav and stops it from catching raycasts, so clicks reach
				// the desktop underneath.
				introNav.alpha = 0;
				introNav.interactable = false;
				introNav.blocksRaycasts = false;

				// Grants developer mode when the player's PlayFab id is in the list. This path
				// never clears the flag.
				if(GameController.GetInstance().accessDeveloppersID.Contains(PlayerController.GetInstance().playFabId)){
					GameController.GetInstance().isDevelopper = true;
				}

				XkeyscoreView.GetInstance ().LoadInventory ();

				Welcome.GetInstance ().Show (2);

				Singleton<QuickTutorialManager>.Instance.ShowItem (0, 2);
    }

		void TestAPI(JSONNode d){
			Debug.Log ("Test Success");
		}

		void ErrorAPI(string d){
			Debug.Log ("Test Error");
		}

		IEnumerator TestPing(){
			while (!testAPI.isDone) {
				yield return null;
			}
		}

    public void Shutdown(){
        //analytic
        AnalyticsController.GetInstance().TrackPageView("/Shutdown");

				ARController.GetInstance().HideViews();

        earth.AnimOut(0);
        desktop.FadeOut();
        VirtualLocation.GetInstance().Hide();

        OSAI.GetInstance().Speak(4,0);
        bg.FadeOut();

        IntroController.GetInstance().PlayOutro();

        //save player
        PlayerController.GetInstance().Save();
    }

		/// <summary>
		/// Reopening the mission center re-selects the active chapter's theater and relaunches that
		/// chapter. The tutorial is hidden only when its active item index is above 2: item 3 is
		/// hidden, item 1 stays.
		/// </summary>
		public void ShowMission(){
			//analytic
			AnalyticsController.GetInstance().TrackPageView("/Mission Center");

				ARController.GetInstance ().HideViews ();

				missionCenter.FadeIn ();
				desktop.FadeOut ();
				TurbineC2Registry.GetInstance ().FadeOut ();

				sectionVisible = true;

				if (missionCenter.activeChapter != null) {
					missionCenter.SelectTheater (missionCenter.activeChapter.theater);
					missionCenter.LaunchChapter (missionCenter.activeChapter);
				}

				if (Singleton<QuickTutorialManager>.Instance.GetActiveItem () > 2) {
					Singleton<QuickTutorialManager>.Instance.Hide ();
				}

			CameraController.GetInstance().Glitch();
			Welcome.GetInstance().Hide();
		}

		public void HideMission(){
			// The isVisible guard makes repeated calls harmless: the desktop is not faded in
			// again, and the tutorial and welcome screen are not re-shown.
			if (missionCenter.isVisible) {
				missionCenter.FadeOut ();
				desktop.FadeIn (0, 0.5f);
				sectionVisible = false;
				CameraController.GetInstance().Glitch();
				Singleton<QuickTutorialManager>.Instance.Show ();
				Welcome.GetInstance().Show(0);
			}
		}

		public void ShowRegistry(){
			ARController.GetInstance().OpenView (5);
		}

		public void HideRegistry(){
			ARController.GetInstance().HideViews ();
		}

		/// <summary>
		/// Closes AR views and the mission center (if it is open), then covers the desktop with the
		/// faction war screen.
		/// </summary>
		public void ShowFactionWar()
		{
			ARController.GetInstance ().HideViews ();
			Singleton<FactionWar>.Instance.ShowFactionWar ();

			if (missionCenter.isVisible) {
				missionCenter.FadeOut ();
			}

			desktop.FadeOut ();
			sectionVisible = true;
		}

		public void HideFactionWar()
		{
			// Unlike HideMission, this runs unconditionally.
			sectionVisible = false;
			Singleton<FactionWar>.Instance.HideFactionWar ();
			desktop.FadeIn (0, 0.5f);
		}

		public void ShowProfile(){
			//analytic
			AnalyticsController.GetInstance().TrackPageView("/Agent Profile");

			// The inventory is loaded before the profile fades in.
			AgentProfile.GetInstance ().LoadInventory ();
			AgentProfile.GetInstance ().FadeIn ();
			desktop.FadeOut ();
			missionCenter.FadeOut ();
			Singleton<QuickTutorialManager>.Instance.Hide();

			sectionVisible = true;
		}

		public void HideProfile(){
			if (AgentProfile.GetInstance ().isVisible) {
				AgentProfile.GetInstance ().FadeOut ();
				desktop.FadeIn (0, 0.5f);
				sectionVisible = false;

				Singleton<QuickTutorialManager>.Instance.Show ();
			}
		}

	/// <summary>
	/// Passes the node to each main-nav button, and each button decides whether its title should
	/// flash. RemoveNavFlashNav below clears that state by app title.
	/// </summary>
	public void CheckNavFlashMainNav(JSONNode node){
		foreach (NavBtn nav in mainNav.btns) {
			nav.CheckMainNavTitle (node);
		}
	}

	public void RemoveNavFlashNav(string appTitle){
		foreach (NavBtn nav in mainNav.btns) {
			nav.RemoveMainNavTitle (appTitle);
		}
	}
}
