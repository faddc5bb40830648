using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An SCP key the agent owns, listed in the SCP browser: a click makes it the browser's current
/// key (one at a time), which the connect button then uses.
/// </summary>
public class SSHKey : MonoBehaviour
{
	public string title;
	public Text titleTxt;
	public int level;
	public string csvUrl;
	public string serverPath;
	public string usernameRef;
	public bool active;
	public SCPBrowserTemplate browser;
	public CanvasGroup highlight;

	public void SetValues(int level, string csv, string server, string username)
	{
		this.level = level;
		csvUrl = csv;
		serverPath = server;
		usernameRef = username;
	}

	public void OnClick()
	{
		browser.CheckActiveKey();
		active = true;
		highlight.alpha = 1f;
		browser.currentKey = this;
	}

	public void DeactivateKey()
	{
		active = false;
		highlight.alpha = 0f;
		if (browser.currentKey == this)
		{
			browser.currentKey = null;
		}
	}
}
