using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The external map of a hivemind zone: the blueprint of that id, laid out with the zone's
/// address on every node.
/// </summary>
public class ExternalMapping : App
{
	public List<ExternalNetworkBlueprint> blueprints = new List<ExternalNetworkBlueprint>();
	public Transform container;
	public ExternalNetworkBlueprint blueprint;

	public void LoadBlueprint(int id, string address)
	{
		if (blueprint != null)
		{
			blueprint.Kill();
		}
		List<ExternalNetworkBlueprint> list = blueprints.Count > 0 ? blueprints : HivemindView.GetInstance().externalBlueprints;
		if (id < 0 || id >= list.Count)
		{
			Debug.LogWarning("ExternalMapping: no blueprint " + id);
			return;
		}
		blueprint = Instantiate(list[id], container);
		blueprint.gameObject.SetActive(true);
		blueprint.SetAddress(address);
		blueprint.UpdateNodes();
	}
}
