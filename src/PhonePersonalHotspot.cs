using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings entry for the phone's personal hotspot, showing the proxy it shares. Hidden when the
/// phone shares none.
/// </summary>
public class PhonePersonalHotspot : MonoBehaviour
{
	public Text proxy;
	public string proxyAddress;

	public void SetProxy(string p)
	{
		proxyAddress = p;
		proxy.text = p;

		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.alpha = 1f;
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void Hide()
	{
		proxyAddress = string.Empty;
		proxy.text = string.Empty;

		CanvasGroup grp = GetComponent<CanvasGroup>();
		grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
}
