using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The agent's firewall panel: the VPN the agent goes out through and the debuffs ("Debuf"
/// catalog) the agent carries. A carried debuff arms the ban animation (setAnimBan), which
/// HostFingerprint waits for before printing a ban.
/// </summary>
public class FirewallView : MonoBehaviour
{
	private static FirewallView instance;

	public string currentVPN;
	public bool setAnimBan;
	public Text vpnTxt;
	public Text debuffCnt;
	public RawImage shield;
	public List<ItemInstance> debuffInventory = new List<ItemInstance>();

	public static FirewallView GetInstance()
	{
		return instance;
	}

	void Start()
	{
		instance = this;
	}

	public void LoadDebuffInventory()
	{
		vpnTxt.text = currentVPN;
		PlayFabController.GetInstance().GetInventory(OnInventorySuccess, OnError);
	}

	void OnInventorySuccess(List<ItemInstance> inventory)
	{
		debuffInventory.Clear();
		foreach (ItemInstance i in inventory)
		{
			if (i.CatalogVersion == "Debuf")
			{
				debuffInventory.Add(i);
			}
		}
		setAnimBan = debuffInventory.Count > 0;
		debuffCnt.text = "[ " + debuffInventory.Count.ToString() + " DEBUFF ]";
	}

	void OnError(string e)
	{
		Debug.LogError(e);
	}

	public void RefreshTheme(Theme t)
	{
		vpnTxt.color = t.baseColor;
		debuffCnt.color = setAnimBan ? t.errorColor : t.baseColor;
		shield.color = setAnimBan ? t.errorColor : t.baseColor;
	}
}
