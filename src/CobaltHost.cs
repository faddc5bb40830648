using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// A host row of Cobalt Strike: locked until the agent's level reaches levelRequired, then it shows
/// the credentials it was opened with and the actions its data lists for that level.
/// </summary>
public class CobaltHost : MonoBehaviour
{
	public Text hostTxt;
	public Text nameTxt;
	public Text credentialsTxt;
	public Text levelTxt;
	public Text actionsTxt;
	public CanvasGroup grp;
	public int levelRequired;
	public int level;
	public bool isActive;

	private JSONNode data;
	private List<string> actions = new List<string>();

	public void setInitialActions(JSONNode n)
	{
		data = n;
		actions.Clear();
		foreach (JSONNode a in n["actions"].AsArray)
		{
			actions.Add(a.Value);
		}
		ShowActions();
	}

	public void setUnlockActions()
	{
		foreach (JSONNode a in data["unlock-actions"].AsArray)
		{
			if (!actions.Contains(a.Value))
			{
				actions.Add(a.Value);
			}
		}
		ShowActions();
	}

	public void ActivateHost(string username)
	{
		isActive = true;
		credentialsTxt.text = username;
		grp.alpha = 1f;
	}

	public void DeactivateHost()
	{
		isActive = false;
		credentialsTxt.text = "-";
		grp.alpha = 0.4f;
	}

	public void SetLevel(int l)
	{
		level = l;
		levelTxt.text = "LVL " + l;
	}

	private void ShowActions()
	{
		actionsTxt.text = string.Join(" | ", actions);
	}
}
