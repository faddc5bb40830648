/*
 * Keeps at most one AR view open, chosen by its index in views, and records found and
 * fingerprinted target names without duplicates. OpenView closes the current view before opening
 * another and ignores a request for the one already open; ToggleView closes that one instead.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the AR views by index (the scene's order) one at a time, and keeps the targets the tools
/// found and fingerprinted.
/// </summary>
public class ARController : MonoBehaviour
{
	private static ARController instance;

	public List<ARView> views = new List<ARView>();
	public ARView activeView;
	public HivemindView hivemindView;
	public bool isInteractable = true;

	public List<string> targetsFound = new List<string>();
	public List<string> targetsFingerprinted = new List<string>();

	public static ARController GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	public void OpenView(int i)
	{
		// Bad indices and null slots only log a warning.
		if (i < 0 || i >= views.Count || views[i] == null)
		{
			Debug.LogWarning("ARController: no view " + i);
			return;
		}
		if (activeView == views[i])
		{
			return;
		}
		HideViews();
		activeView = views[i];
		activeView.Open();
	}

	public void ToggleView(int i)
	{
		if (i >= 0 && i < views.Count && activeView != null && activeView == views[i])
		{
			HideViews();
		}
		else
		{
			OpenView(i);
		}
	}

	public void HideViews()
	{
		if (activeView == null)
		{
			return;
		}
		// activeView is cleared before Close, so a call back into this controller during Close
		// sees no open view.
		ARView v = activeView;
		activeView = null;
		v.Close();
	}

	public void RegisterTargetFound(string target)
	{
		if (!targetsFound.Contains(target))
		{
			targetsFound.Add(target);
		}
	}

	public void RegisterTargetFingerprint(string target)
	{
		if (!targetsFingerprinted.Contains(target))
		{
			targetsFingerprinted.Add(target);
		}
	}
}
