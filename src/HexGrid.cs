using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The drone feed's map: its hex tiles and the internal network blueprint laid over them.
/// </summary>
public class HexGrid : MonoBehaviour
{
	public List<HexTile> tiles = new List<HexTile>();
	public DroneFeed feed;
	public InternalNetworkBlueprint blueprint;

	void Awake()
	{
		if (tiles.Count == 0)
		{
			tiles.AddRange(GetComponentsInChildren<HexTile>(true));
		}
	}

	public void SetBlueprint(InternalNetworkBlueprint b)
	{
		if (blueprint != null)
		{
			Destroy(blueprint.gameObject);
		}
		blueprint = b;
		UpdateBlueprint();
	}

	// Every node of the blueprint belongs to this grid.
	public void UpdateBlueprint()
	{
		foreach (InternalNetworkNode n in blueprint.nodes)
		{
			n.grid = this;
		}
	}
}
