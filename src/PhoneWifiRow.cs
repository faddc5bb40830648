using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// A Wi-Fi network the phone knows: name, security and whether the phone is connected to it.
/// </summary>
public class PhoneWifiRow : MonoBehaviour
{
	public Text ssid;
	public Text security;
	public CanvasGroup connected;

	public void SetData(JSONNode data)
	{
		ssid.text = data["ssid"].Value;
		// An open network has no security value.
		security.text = string.IsNullOrEmpty(data["security"].Value) ? "Open" : data["security"].Value;
		connected.alpha = data["connected"].AsBool ? 1f : 0f;
	}
}
