using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Scene singleton holding the build settings and the themes, and starting, resetting and quitting
/// the game. The themes come from the "themes" resource (data/themes.json).
/// </summary>
public class GameController : MonoBehaviour {

	public enum ClientBuild { Full, Demo, TelveLor }

	private static GameController instance;

	public string version = "1.0";
	public ClientBuild clientBuild = ClientBuild.Full;

	// Player ids given the developer tools and restricted content. Empty: nobody has them.
	public List<string> accessDeveloppersID = new List<string>();
	public bool isDevelopper = false;

	// Canvas units per screen pixel: the canvas is laid out for referenceWidth, as AppWindow does.
	public float referenceWidth = 2560f;
	public float scaleFactor = 1f;

	public string themesResource = "themes";
	public List<Theme> themes = new List<Theme>();
	[System.NonSerialized]
	public Theme theme;
	private int defaultThemeId;

	public ResetBox resetBox;

	public static GameController GetInstance() {
		return instance;
	}

	/// <summary>
	/// Set in Awake because the other objects read the theme and scaleFactor in their Start.
	/// </summary>
	void Awake() {
		instance = this;
		UpdateScaleFactor();
		LoadThemes();
		theme = GetDefaultTheme();
	}

	void Start() {
		StartCoroutine(StartGame());
	}

	void Update() {
		UpdateScaleFactor();
	}

	// The intro registers itself in its Start, so it is played one frame later.
	IEnumerator StartGame() {
		yield return null;
		if (IntroController.GetInstance() != null) {
			IntroController.GetInstance().PlayIntro();
		}
	}

	private void UpdateScaleFactor() {
		if (Screen.width > 0) {
			scaleFactor = referenceWidth / Screen.width;
		}
	}

	private void LoadThemes() {
		themes.Clear();
		TextAsset data = Resources.Load<TextAsset>(themesResource);
		if (data == null) {
			Debug.LogError("GameController: no themes resource " + themesResource);
			return;
		}
		JSONNode json = JSON.Parse(data.text);
		defaultThemeId = json["default"].AsInt;
		foreach (JSONNode n in json["themes"].AsArray) {
			Theme t = new Theme();
			t.id = n["id"].AsInt;
			t.title = n["title"].Value;
			t.itemId = n["itemId"].Value;
			t.baseColor = ParseColor(n["baseColor"].Value, t.baseColor);
			t.altColor = ParseColor(n["altColor"].Value, t.altColor);
			t.windowColor = ParseColor(n["windowColor"].Value, t.windowColor);
			t.errorColor = ParseColor(n["errorColor"].Value, t.errorColor);
			t.successColor = ParseColor(n["successColor"].Value, t.successColor);
			if (!string.IsNullOrEmpty(n["icon"].Value)) {
				t.icon = Resources.Load<Texture2D>(n["icon"].Value);
			}
			if (!string.IsNullOrEmpty(n["mainBackground"].Value)) {
				t.mainBackground = Resources.Load<Texture2D>(n["mainBackground"].Value);
			}
			themes.Add(t);
		}
	}

	// "RRGGBB" or "RRGGBBAA", with or without '#'.
	private static Color ParseColor(string hex, Color fallback) {
		hex = hex.TrimStart('#');
		if (hex.Length != 6 && hex.Length != 8) {
			return fallback;
		}
		float[] c = { 1f, 1f, 1f, 1f };
		for (int i = 0; i < hex.Length / 2; i++) {
			int v;
			if (!int.TryParse(hex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out v)) {
				return fallback;
			}
			c[i] = v / 255f;
		}
		return new Color(c[0], c[1], c[2], c[3]);
	}

	public Theme GetTheme(int id) {
		foreach (Theme t in themes) {
			if (t.id == id) {
				return t;
			}
		}
		return null;
	}

	public Theme GetDefaultTheme() {
		Theme t = GetTheme(defaultThemeId);
		if (t == null && themes.Count > 0) {
			t = themes[0];
		}
		return t;
	}

	/// <summary>
	/// Applies the theme with this id (the default one when no theme has it) and stores its id in
	/// the player's settings, where PlayerController.GetTheme reads it back; save also writes the
	/// settings out.
	/// </summary>
	public void SelectTheme(int id, bool save) {
		Theme t = GetTheme(id);
		if (t == null) {
			t = GetDefaultTheme();
		}
		theme = t;
		OS.GetInstance().LoadTheme(t);

		PlayerController p = PlayerController.GetInstance();
		if (t != null && p != null && p.playerSettings != null) {
			p.SetTheme(t.id);
			if (save) {
				p.Save();
			}
		}
	}

	public void BootOS() {
		OS.GetInstance().Boot();
	}

	public void ResetConfirm() {
		resetBox.AnimIn();
	}

	/// <summary>
	/// Resets the player's progress (settings are kept) and, when shutdown is set, closes the OS
	/// as the quit box does.
	/// </summary>
	public void ResetGame(bool shutdown) {
		resetBox.AnimOut();
		PlayerController.GetInstance().ResetPlayerData();
		if (shutdown) {
			OS.GetInstance().Shutdown();
		}
	}

	public void QuitGame() {
		Debug.Log("GameController: quit");
		Application.Quit();
	}
}
