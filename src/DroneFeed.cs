/*
 * Init shows the title and links the grid back to this feed. LoadBlueprint puts a copy of the
 * chosen blueprint on the grid and restores the username and phone saved in the player's progress
 * for that address. The node actions log to the top of the log text and pass the node's fullPath
 * to the terminal command queue or to a launched app.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The drone's view of a hivemind zone from inside: the internal blueprint on the hex grid, and
/// what the intrusion has unlocked (wifi user, phone, signatures, hacked webcams and registries).
/// </summary>
public class DroneFeed : App
{
	public string title;
	public string address;
	public HexGrid grid;
	public List<InternalNetworkBlueprint> blueprints = new List<InternalNetworkBlueprint>();
	public Text titleTxt;
	public Text userTxt;
	public Text phoneTxt;
	public Text logTxt;
	public PhoneRemote phoneApp;
	public PasswordAttack passwordApp;

	public override void Init()
	{
		base.Init();
		titleTxt.text = title;
		grid.feed = this;
	}

	public void LoadBlueprint(int id, string address)
	{
		// The address is stored even when the id is out of range, so LoadRegistryProfile still
		// reads that address's progress.
		this.address = address;
		if (id < 0 || id >= blueprints.Count)
		{
			Debug.LogWarning("DroneFeed: no blueprint " + id);
			return;
		}
		InternalNetworkBlueprint b = Instantiate(blueprints[id], grid.transform);
		b.gameObject.SetActive(true);
		b.address = address;
		// SetBlueprint destroys the previous blueprint's object, so only the newest copy stays
		// under the grid.
		grid.SetBlueprint(b);
		HivemindProgress p = PlayerController.GetInstance().GetHivemindProgress(address);
		if (p != null)
		{
			UnlockUsername(p.username);
			UnlockPhone(p.mac, p.vendor);
		}
	}

	public void UnlockUsername(string username)
	{
		userTxt.text = username;
	}

	public void UnlockPhone(string mac, string vendor)
	{
		// A null or empty mac leaves the previous phone text as it was.
		if (!string.IsNullOrEmpty(mac))
		{
			phoneTxt.text = vendor + " " + mac;
		}
	}

	public void UnlockSignature(string path)
	{
		Log("Signature found: " + path);
		PlayerController.GetInstance().AddDictionaryTarget(path);
	}

	public void AttackWebcam(InternalNetworkNode node)
	{
		Log("Attacking webcam " + node.fullPath);
		AppManager.GetInstance().PushCommand(new TerminalCommandRequest("connect webcam -t " + node.fullPath));
	}

	public void AttackRegistry(InternalNetworkNode node)
	{
		Log("Attacking registry " + node.fullPath);
		PasswordAttack a = AppManager.GetInstance().LaunchApp(passwordApp) as PasswordAttack;
		if (a != null)
		{
			// The registry attack uses whatever userTxt shows, the last unlocked username or the
			// scene's text before any unlock.
			a.AutoInit(node.fullPath, userTxt.text);
		}
	}

	public void LoadRegistryProfile(InternalNetworkNode node)
	{
		Log("Registry profile " + node.fullPath);
		PhoneRemote p = AppManager.GetInstance().LaunchApp(phoneApp) as PhoneRemote;
		HivemindProgress progress = PlayerController.GetInstance().GetHivemindProgress(address);
		// The phone app is launched even without progress; only its info is then left unset.
		if (p != null && progress != null)
		{
			p.SetInfo(progress.mac, progress.vendor);
		}
	}

	private void Log(string line)
	{
		// The newest line goes first.
		logTxt.text = line + "\n" + logTxt.text;
	}
}
