using UnityEngine;

/// <summary>
/// Base of every desktop app. AppManager.LaunchApp places an instance in a new AppWindow and sets
/// window; an app placed inside a window in the scene finds its window on Init.
/// </summary>
public class App : MonoBehaviour
{
	[Header("App Settings")]
	public string appTitle;
	public string appVersion;
	public Texture2D appIcon;

	[Header("App Components")]
	public CanvasFader specialBar;

	// Set at launch, not in the scene.
	[System.NonSerialized]
	public AppWindow window;

	// A terminal app runs this command once its loading is done, then clears it.
	[System.NonSerialized]
	public TerminalCommandRequest autoLoadCommand;

	public virtual void Start()
	{
		Init();
	}

	/// <summary>
	/// Binds the app to its window and shows its title and icon there. Safe to call more than once.
	/// </summary>
	public virtual void Init()
	{
		if (window == null)
		{
			window = GetComponentInParent<AppWindow>();
		}

		if (window != null)
		{
			if (window.title != null)
			{
				window.title.text = appTitle;
			}
			if (window.icon != null)
			{
				window.icon.texture = appIcon;
			}
			if (window.thumb != null && window.thumb.icon != null)
			{
				window.thumb.icon.texture = appIcon;
			}
		}
	}

	/// <summary>
	/// Closes the app's window, with its thumbnail, at the end of the frame.
	/// </summary>
	public virtual void QuitApp()
	{
		if (window != null)
		{
			if (window.thumb != null)
			{
				Destroy(window.thumb.gameObject);
			}
			Destroy(window.gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
