using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Opens apps in windows inside the workspaces (viewports) and keeps track of which workspace is
/// shown. Prefabs and viewports are set in the scene.
/// </summary>
public class AppManager : MonoBehaviour
{
	[System.Serializable]
	public class AppCommand
	{
		public string command;
		public App app;
	}

	private static AppManager instance;

	[Header("Windows")]
	public AppWindow windowPrefab;
	public Vector2 containerSize = new Vector2(1920f, 1080f);

	[Header("Viewports")]
	public List<Viewport> viewports;
	public Viewport activeViewport;

	[Header("Apps")]
	public VideoDevice videoApp;
	public ImageViewer imageViewer;
	public AppViewer audioViewer;
	// Apps found by title (GetSystemApp) and the app that runs each pushed command.
	public List<App> systemApps;
	public List<AppCommand> appCommands;

	public static AppManager GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;

		if (activeViewport == null && viewports.Count > 0)
		{
			activeViewport = viewports[0];
		}
		if (activeViewport != null && !viewports.Contains(activeViewport))
		{
			viewports.Insert(0, activeViewport);
		}

		// StopDrag sends SwitchViewport to the window's root, so the frame lives there.
		if (windowPrefab != null && windowPrefab.GetComponent<WindowFrame>() == null)
		{
			windowPrefab.frame = windowPrefab.gameObject.AddComponent<WindowFrame>();
		}

		// Prefabs held under this object are templates, not running windows or apps.
		List<Component> prefabs = new List<Component>() { windowPrefab, videoApp, imageViewer, audioViewer };
		prefabs.AddRange(systemApps.ToArray());
		foreach (AppCommand c in appCommands)
		{
			prefabs.Add(c.app);
		}
		foreach (Component p in prefabs)
		{
			if (p != null && p.transform.IsChildOf(transform))
			{
				p.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Opens a copy of the app prefab in a new window of the active viewport, focused. Returns the
	/// new app, or null when there is nothing to open.
	/// </summary>
	public App LaunchApp(App prefab)
	{
		if (prefab == null || windowPrefab == null || activeViewport == null)
		{
			Debug.LogWarning("AppManager: cannot launch " + (prefab == null ? "a missing app" : prefab.name));
			return null;
		}

		AppWindow w = Instantiate(windowPrefab);
		w.name = prefab.name + "Window";
		activeViewport.AddWindow(w);
		w.viewportId = viewports.IndexOf(activeViewport);
		w.ResetPos();

		App app = Instantiate(prefab, w.transform, false);
		app.name = prefab.name;
		app.window = w;
		app.gameObject.SetActive(true);
		w.gameObject.SetActive(true);
		w.SetFocus();

		return app;
	}

	/// <summary>
	/// Opens the app registered under this title or command.
	/// </summary>
	public App LaunchApp(string command)
	{
		App prefab = GetSystemApp(command);
		if (prefab == null)
		{
			Debug.LogWarning("AppManager: no app for '" + command + "'");
			return null;
		}
		return LaunchApp(prefab);
	}

	/// <summary>
	/// Opens the app that runs the request's command; the app runs it once loaded.
	/// </summary>
	public void PushCommand(TerminalCommandRequest request)
	{
		App app = LaunchApp(request.command);
		if (app != null)
		{
			app.autoLoadCommand = request;
		}
	}

	public App GetSystemApp(string name)
	{
		foreach (App a in systemApps)
		{
			if (a != null && string.Equals(a.appTitle, name, System.StringComparison.OrdinalIgnoreCase))
			{
				return a;
			}
		}
		foreach (AppCommand c in appCommands)
		{
			if (c.app != null && string.Equals(c.command, name, System.StringComparison.OrdinalIgnoreCase))
			{
				return c.app;
			}
		}
		return null;
	}

	public void OpenImage(string url)
	{
		ImageViewer v = LaunchApp(imageViewer) as ImageViewer;
		if (v == null)
		{
			return;
		}

		MediaLoader.GetInstance().GetImage(url, (Texture2D t) => {
			if (v != null)
			{
				v.viewer.SetFile(t);
				v.SetSize(new Vector2(t.width, t.height));
			}
		}, (string e) => OnMediaError(v, e));
	}

	/// <summary>
	/// Plays the clip in a new audio viewer. A config "title" names the window.
	/// </summary>
	public void OpenAudio(string url, JSONNode config)
	{
		AppViewer v = LaunchApp(audioViewer) as AppViewer;
		if (v == null)
		{
			return;
		}
		if (config != null && !string.IsNullOrEmpty(config["title"].Value))
		{
			v.appTitle = config["title"].Value;
		}

		MediaLoader.GetInstance().GetAudio(url, (AudioClip c) => {
			if (v != null)
			{
				v.viewer.SetFile(c);
			}
		}, (string e) => OnMediaError(v, e));
	}

	// A viewer whose file cannot be loaded is closed.
	void OnMediaError(App v, string e)
	{
		Debug.LogWarning("AppManager: " + e);
		if (v != null)
		{
			v.QuitApp();
		}
	}

	/// <summary>
	/// Closes every app of the active viewport, or of all viewports.
	/// </summary>
	public void ClearViewportApps(bool activeOnly)
	{
		foreach (Viewport vp in viewports)
		{
			if (!activeOnly || vp == activeViewport)
			{
				foreach (AppWindow w in vp.GetWindows())
				{
					App a = w.GetComponentInChildren<App>();
					if (a != null)
					{
						a.QuitApp();
					}
					else
					{
						Destroy(w.gameObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Unfocuses every window of the active viewport; SetFocus then brings one back.
	/// </summary>
	public void FadeApps()
	{
		if (activeViewport != null)
		{
			foreach (AppWindow w in activeViewport.GetWindows())
			{
				w.FadeOut();
			}
		}
	}

	/// <summary>
	/// Hides the windows of the current viewport and shows those of vp.
	/// </summary>
	public void SelectViewport(Viewport vp)
	{
		if (vp == null || vp == activeViewport)
		{
			return;
		}
		if (activeViewport != null)
		{
			foreach (AppWindow w in activeViewport.GetWindows())
			{
				w.Hide();
			}
		}
		activeViewport = vp;
		foreach (AppWindow w in vp.GetWindows())
		{
			w.Show();
		}
	}

	public Viewport GetHoveringViewport()
	{
		foreach (Viewport vp in viewports)
		{
			if (vp != null && vp.isHovering)
			{
				return vp;
			}
		}
		return null;
	}
}
