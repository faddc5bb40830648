using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The resources section of the case file: what partners shared, one row each. Clicking a row
/// claims it (an XKeyscore item is unlocked, a VPN network added) and removes it from the case.
/// </summary>
public class CommandCenterResources : MonoBehaviour
{
	public Scrollbar resourcesBar;
	public Button resourceObj;
	public Transform container;
	public GameObject emptyResources;

	private List<Button> resources = new List<Button>();

	public List<Button> GetResources()
	{
		return resources;
	}

	public void InitResources()
	{
		foreach (Button b in resources)
		{
			Destroy(b.gameObject);
		}
		resources.Clear();

		PlayerCaseFile file = CaseFile.GetInstance().GetCaseFile();
		if (file != null)
		{
			foreach (PlayerCaseFileResource r in file.resources)
			{
				Button b = Instantiate(resourceObj, container);
				b.GetComponent<Text>().text = r.type.ToUpper() + ": " + r.title;
				PlayerCaseFileResource resource = r;
				b.onClick.AddListener(() => Claim(resource));
				resources.Add(b);
			}
		}
		emptyResources.SetActive(resources.Count == 0);
	}

	public void Claim(PlayerCaseFileResource r)
	{
		if (r.type == "xkeyscore")
		{
			XkeyscoreView.GetInstance().UnlockItem(r.value, false, null, null);
		}
		if (r.type == "vpn")
		{
			PlayerController.GetInstance().SetNetwork(int.Parse(r.value));
			TurbineC2Network n = TurbineC2Registry.GetInstance().GetNetworkByAddress(r.title);
			if (n != null)
			{
				n.UpdateNetwork();
			}
		}
		PlayerCaseFile file = CaseFile.GetInstance().GetCaseFile();
		PlayerController.GetInstance().RemoveCaseFileResource(file.caseId, r);
		PlayerController.GetInstance().Save();
		InitResources();
	}
}
