using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// One VPN of the registry. It is available once the agent has it (or the data gives it from the
/// start); connecting makes it the way out of every tool.
/// </summary>
public class TurbineC2Network : MonoBehaviour
{
	public Text address;
	public Text technology;
	public Text title;
	public Pulse highlight;
	public JSONNode data;

	public bool isVisible;
	public bool isAvailable;
	public bool isConnection;
	public bool launchHivemind = true;

	public void SetData(JSONNode n)
	{
		data = n;
		address.text = n["address"].Value;
		technology.text = n["technology"].Value;
		title.text = n["title"].Value;
	}

	public void UpdateNetwork()
	{
		isAvailable = data["unlocked"].AsBool || PlayerController.GetInstance().HasNetwork(data["id"].AsInt);
	}

	public string GetProxy()
	{
		return address.text;
	}

	public void Highlight()
	{
		highlight.StartPulse();
	}

	public void QuickConnection()
	{
		TurbineC2Registry.GetInstance().SwitchNetwork(this);
	}

	/// <summary>
	/// Connects, and opens the hivemind view on it unless launchHivemind was cleared.
	/// </summary>
	public void InitConnection()
	{
		QuickConnection();
		if (launchHivemind && data["hivemind"].AsBool)
		{
			ARController.GetInstance().OpenView(0);
		}
		launchHivemind = true;
	}
}
