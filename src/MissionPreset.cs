using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the briefing's loading slide: the assets a tool (its type) needs for the chapter.
/// Loading adds config.targets to the terminal's target dictionary, config.wmi to its WMI
/// dictionary, and the XKeyscore item playFabId, when given, to the player's inventory.
/// </summary>
public class MissionPreset : MonoBehaviour
{
	public Text label;
	public string type;
	public string playFabId;
	public JSONNode config;
	public bool isLoaded;

	public void Load()
	{
		foreach (JSONNode t in config["targets"].AsArray)
		{
			PlayerController.GetInstance().AddDictionaryTarget(t.Value);
		}
		foreach (JSONNode w in config["wmi"].AsArray)
		{
			PlayerController.GetInstance().AddDictionaryWMI(w.Value);
		}
		if (!string.IsNullOrEmpty(playFabId))
		{
			XkeyscoreView.GetInstance().UnlockItem(playFabId, true, null, null);
		}
		PlayerController.GetInstance().Save();
		isLoaded = true;
		label.text = "<b>" + type.ToUpper() + "</b> REQUIRED ASSETS INSTALLED";
	}
}
