using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A category filter of the VPN registry; a click turns it on or off.
/// </summary>
public class TurbineC2Filter : MonoBehaviour
{
	public Text title;
	public FilterBtn btn;
	public bool isActive;

	public void Activate()
	{
		isActive = true;
		btn.Activate();
	}

	public void Deactivate()
	{
		isActive = false;
		btn.Deactivate();
	}

	public void OnClick()
	{
		if (isActive)
		{
			Deactivate();
		}
		else
		{
			Activate();
		}
		TurbineC2Registry.GetInstance().FilterNetworks();
	}
}
