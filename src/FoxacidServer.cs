/*
 * Start makes sure three target fields exist, then asks PlayFab for the inventory. OnInventory
 * keeps only "Foxacid" catalog items and puts one prefab copy per item into the list of its slot.
 * An attributed copy calls back Attribute, which stores its item id in the field of its slot.
 */
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The FOXACID attack server: its target settings (vpn, port, technology) and the delivery,
/// exploit and rootkit tools the agent owns in the "Foxacid" catalog, one of each attributed to
/// the attack.
/// </summary>
public class FoxacidServer : App
{
	[Serializable]
	public class Settings
	{
		// 0 vpn, 1 port, 2 technology.
		public List<InputField> targets = new List<InputField>();
	}

	[Serializable]
	public class Inventory
	{
		public List<DeliveryItems> deliveryItems = new List<DeliveryItems>();
		public List<ExploitItems> exploitItems = new List<ExploitItems>();
		public List<RootkitItems> rootkitItems = new List<RootkitItems>();
		public bool hasInstantiatedItems;
	}

	public Settings settings = new Settings();
	public Inventory inventory = new Inventory();
	public DeliveryItems deliveryRef;
	public ExploitItems exploitRef;
	public RootkitItems rootkitRef;
	public Transform itemContainer;

	public string delivery;
	public string exploit;
	public string rootkit;

	public override void Start()
	{
		base.Start();
		string[] names = { "vpn", "port", "technology" };
		// Missing fields are made as bare InputFields named after their slot, so indexes 0 to 2
		// always exist. With one field assigned, "port" and "technology" are added.
		while (settings.targets.Count < 3)
		{
			GameObject field = new GameObject(names[settings.targets.Count]);
			field.transform.SetParent(transform, false);
			settings.targets.Add(field.AddComponent<InputField>());
		}
		PlayFabController.GetInstance().GetInventory(OnInventory, OnError);
	}

	private void OnInventory(List<ItemInstance> items)
	{
		foreach (ItemInstance i in items)
		{
			if (i.CatalogVersion != "Foxacid")
			{
				continue;
			}
			// Packet and Delivery share the delivery slot, and Implant and Rootkit share the
			// rootkit slot. Any other class is skipped.
			if (i.ItemClass == "Packet" || i.ItemClass == "Delivery")
			{
				inventory.deliveryItems.Add(AddItem(deliveryRef, i));
			}
			else if (i.ItemClass == "Exploit")
			{
				inventory.exploitItems.Add(AddItem(exploitRef, i));
			}
			else if (i.ItemClass == "Implant" || i.ItemClass == "Rootkit")
			{
				inventory.rootkitItems.Add(AddItem(rootkitRef, i));
			}
		}
		// The lists are appended to, never cleared.
		inventory.hasInstantiatedItems = true;
	}

	private T AddItem<T>(T prefab, ItemInstance i) where T : FoxacidItem
	{
		// The generic type keeps the prefab's subtype, so the copy fits its typed list.
		T item = Instantiate(prefab, itemContainer);
		item.gameObject.SetActive(true);
		item.Set(this, i);
		return item;
	}

	private void OnError(string e)
	{
		Debug.LogError(e);
	}

	public void Attribute(FoxacidItem item)
	{
		if (item is DeliveryItems)
		{
			delivery = item.itemId;
		}
		else if (item is ExploitItems)
		{
			exploit = item.itemId;
		}
		else
		{
			// Any item that is neither a delivery nor an exploit, including a plain FoxacidItem,
			// fills the rootkit slot.
			rootkit = item.itemId;
		}
	}
}
