using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

/// <summary>
/// The VPN registry (an AR view): one TurbineC2Network per entry of the networks data, the
/// category filters, and the network the agent goes out through ("localhost" when none).
/// </summary>
public class TurbineC2Registry : ARView
{
	private static TurbineC2Registry instance;

	public string networksResource = "networks";
	public TurbineC2Network networkPrefab;
	public Transform container;
	public TurbineC2Filter filterPrefab;
	public Transform filterContainer;

	public List<TurbineC2Network> networks = new List<TurbineC2Network>();
	public List<TurbineC2Filter> filters = new List<TurbineC2Filter>();
	public TurbineC2Network activeNetwork;

	public static TurbineC2Registry GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		networkPrefab.gameObject.SetActive(false);
		filterPrefab.gameObject.SetActive(false);
	}

	/// <summary>
	/// Builds the networks and their category filters once; later calls refresh what the agent
	/// has unlocked.
	/// </summary>
	public void InitRegistry()
	{
		if (networks.Count == 0)
		{
			TextAsset data = Resources.Load<TextAsset>(networksResource);
			foreach (JSONNode n in JSON.Parse(data.text)["networks"].AsArray)
			{
				TurbineC2Network nw = Instantiate(networkPrefab, container);
				nw.gameObject.SetActive(true);
				nw.SetData(n);
				networks.Add(nw);
				string category = n["category"].Value.ToUpper();
				if (!filters.Exists(f => f.title.text == category))
				{
					TurbineC2Filter f = Instantiate(filterPrefab, filterContainer);
					f.gameObject.SetActive(true);
					f.title.text = category;
					f.Activate();
					filters.Add(f);
				}
			}
		}
		foreach (TurbineC2Network nw in networks)
		{
			nw.UpdateNetwork();
		}
		FilterNetworks();
	}

	// A network shows when it is unlocked and its category's filter is on.
	public void FilterNetworks()
	{
		foreach (TurbineC2Network nw in networks)
		{
			TurbineC2Filter f = filters.Find(x => x.title.text == nw.data["category"].Value.ToUpper());
			nw.isVisible = nw.isAvailable && (f == null || f.isActive);
			nw.gameObject.SetActive(nw.isVisible);
		}
	}

	public string GetProxy()
	{
		return activeNetwork != null ? activeNetwork.GetProxy() : "localhost";
	}

	public TurbineC2Network GetNetworkByAddress(string address)
	{
		return networks.Find(n => n.address.text == address);
	}

	/// <summary>
	/// Goes out through the network (null: back to localhost) and tells the desktop.
	/// </summary>
	public void SwitchNetwork(TurbineC2Network n)
	{
		if (activeNetwork != null)
		{
			activeNetwork.isConnection = false;
		}
		activeNetwork = n;
		if (n != null)
		{
			n.isConnection = true;
		}
		FirewallView.GetInstance().currentVPN = GetProxy();
		VirtualLocation.GetInstance().SetLocation(n);
		OS.GetInstance().ChangeHost();
	}

	public override void Open()
	{
		base.Open();
		FadeIn();
	}

	public override void Close(bool audio = false)
	{
		base.Close(audio);
		FadeOut();
	}
}
