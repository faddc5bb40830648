using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Places the area's virtual assets (billboards, Wi-Fi spots, cell towers, webcams) on their
/// layers from the view data, and switches them on while the area's VPN is connected.
/// </summary>
public class SatelliteViewAssetsManager : MonoBehaviour
{
	[Header("Layers")]
	public SatelliteAssetLayer billboardLayer;
	public SatelliteAssetLayer wifiLayer;
	public SatelliteAssetLayer celltowerLayer;
	public SatelliteAssetLayer webcamLayer;

	[Header("Prefabs")]
	public Billboard billboardPrefab;
	public SatelliteAsset wifiPrefab;
	public SatelliteTower towerPrefab;
	public SatelliteCam camPrefab;

	public List<SatelliteAsset> assets = new List<SatelliteAsset>();

	void Awake()
	{
		// Prefabs kept under the manager are templates, not assets of an area.
		foreach (SatelliteAsset prefab in new SatelliteAsset[] { billboardPrefab, wifiPrefab, towerPrefab, camPrefab })
		{
			if (prefab != null && prefab.transform.IsChildOf(transform))
			{
				prefab.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Reads View.Assets: one list per layer ("BillBoard", "Wifi", "Tower", "Cam"), each entry
	/// {Transform: [x, y], Value: "MAC" | "Ip"}. Assets start disabled.
	/// </summary>
	public void InstanciateAssets(JSONNode data)
	{
		JSONNode list = data["data"]["View"]["Assets"];
		Spawn(list["BillBoard"], billboardPrefab, billboardLayer);
		Spawn(list["Wifi"], wifiPrefab, wifiLayer);
		Spawn(list["Tower"], towerPrefab, celltowerLayer);
		Spawn(list["Cam"], camPrefab, webcamLayer);
	}

	void Spawn(JSONNode entries, SatelliteAsset prefab, SatelliteAssetLayer layer)
	{
		foreach (JSONNode entry in entries.AsArray)
		{
			SatelliteAsset asset = Instantiate(prefab);
			asset.transform.SetParent(layer.transform, false);
			asset.transform.localPosition = new Vector3(entry["Transform"].AsArray[0].AsFloat, entry["Transform"].AsArray[1].AsFloat, 0f);
			asset.SetValue(entry["Value"].Value);
			asset.isEnabled = false;
			asset.gameObject.SetActive(true);
			assets.Add(asset);
		}
	}

	public void DestroyAssets()
	{
		foreach (SatelliteAsset asset in assets)
		{
			Destroy(asset.gameObject);
		}
		assets.Clear();
	}

	public void ActivateAssets()
	{
		foreach (SatelliteAsset asset in assets)
		{
			asset.EnableAsset();
		}
	}

	public void DeactivateAssets()
	{
		foreach (SatelliteAsset asset in assets)
		{
			asset.DisableAsset();
		}
	}

	/// <summary>
	/// Lets every asset be snapshotted again, as when the target is lost.
	/// </summary>
	public void ResetAssets()
	{
		foreach (SatelliteAsset asset in assets)
		{
			asset.Reset();
			asset.ResetClick();
		}
	}
}
