using System.Collections.Generic;
using PlayFab.ClientModels;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The box shown when a chapter is complete. Its rewards are listed and credited: a
/// "reputation" reward adds its value to the agency's statistic (agency code, as AgencyInfo reads
/// it).
/// </summary>
public class MissionCompleteBox : DynamicBox
{
	private static MissionCompleteBox instance;

	public Image icon;
	public Text rewards;
	public AudioSource audioSrc;

	public static MissionCompleteBox GetInstance()
	{
		return instance;
	}

	public override void Start()
	{
		base.Start();
		instance = this;
	}

	public void SetIcon(Sprite s)
	{
		icon.sprite = s;
	}

	public void SetRewards(JSONNode r)
	{
		string text = string.Empty;
		List<StatisticUpdate> stats = new List<StatisticUpdate>();
		foreach (JSONNode n in r.AsArray)
		{
			text += "+" + n["value"].Value + " " + n["title"].Value.ToUpper() + "\n";
			if (n["type"].Value == "reputation")
			{
				string agency = n["agency"].Value;
				stats.Add(new StatisticUpdate { StatisticName = agency, Value = AgentProfile.GetInstance().GetAgentStat(agency) + n["value"].AsInt });
			}
		}
		rewards.text = text;
		if (stats.Count > 0)
		{
			PlayFabController.GetInstance().UpdatePlayerStats(stats, AgentProfile.GetInstance().LoadStats, OnError);
		}
	}

	public override void AnimIn()
	{
		base.AnimIn();
		audioSrc.Play();
	}

	public void Close()
	{
		AnimOut();
	}

	private void OnError(string e)
	{
		Debug.LogError(e);
	}
}
