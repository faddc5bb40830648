using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The agencies (data/agencies.json, keyed by agency key: code, title, country, min_rep, max_rep)
/// and the agent's reputation gauge for each, read from the agent's statistics by agency code.
/// </summary>
public class ReputationPanel : MonoBehaviour
{
	private static ReputationPanel instance;

	public string agenciesResource = "agencies";
	public MissionAgencyGage agencyObj;
	public Transform container;
	public List<MissionAgencyGage> gages;

	private JSONNode agencies;

	public static ReputationPanel GetInstance()
	{
		return instance;
	}

	void Start()
	{
		instance = this;
		LoadAgencies();
	}

	private void LoadAgencies()
	{
		TextAsset data = Resources.Load<TextAsset>(agenciesResource);
		if (data == null)
		{
			Debug.LogError("ReputationPanel: no agencies resource " + agenciesResource);
			agencies = JSON.Parse("{}");
			return;
		}
		agencies = JSON.Parse(data.text)["agencies"];
		foreach (KeyValuePair<string, JSONNode> a in agencies.AsObject)
		{
			MissionAgencyGage g = Instantiate(agencyObj, container);
			g.title.text = a.Value["code"].Value;
			g.min = a.Value["min_rep"].AsFloat;
			g.max = a.Value["max_rep"].AsFloat;
			g.SetFlag(a.Value["country"].Value);
			g.SetIcon(a.Value["code"].Value);
			gages.Add(g);
		}
	}

	/// <summary>
	/// An unknown key gives an empty node.
	/// </summary>
	public JSONNode GetAgency(string key)
	{
		return agencies[key];
	}

	public void RefreshReputation()
	{
		float delay = 0.2f;
		foreach (MissionAgencyGage g in gages)
		{
			g.SetReputation(AgentProfile.GetInstance().GetAgentStat(g.title.text), delay);
			delay += 0.1f;
		}
	}
}
