using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// Phone CID backdoor: connects to the phone with the given MAC address through the game server,
/// then unlocks the emulated phone and fills each of its apps with the target's data.
/// </summary>
public class PhoneRemote : App
{
	[Header("Phone Remote")]
	public InputField inputMac;
	public InputField inputVendor;
	public CanvasGroup inputGrp;
	public PhoneEmulator phone;
	public float loadingTime = 3f;
	public bool unlocked;

	private bool started;
	private bool pendingIntrusion;
	private bool processing;
	private JSONNode phoneData;

	public override void Start()
	{
		base.Start();
		started = true;

		// An intrusion asked for before Start runs a frame later, once the phone has set itself up.
		if (pendingIntrusion)
		{
			pendingIntrusion = false;
			StartCoroutine(DelayedIntrusion());
		}
	}

	IEnumerator DelayedIntrusion()
	{
		yield return null;
		StartIntrusion();
	}

	/// <summary>
	/// Fills the form with the phone found elsewhere (aircrack, snapshot, case file) and connects.
	/// </summary>
	public void SetInfo(string mac, string vendor)
	{
		inputMac.text = mac;
		inputVendor.text = vendor;
		StartIntrusion();
	}

	public void StartIntrusion()
	{
		if (!started)
		{
			pendingIntrusion = true;
			return;
		}

		// One phone per window: ignored while connecting or once unlocked.
		if (processing || unlocked)
		{
			return;
		}

		string mac = inputMac.text.Trim();
		if (string.IsNullOrEmpty(mac))
		{
			phone.SetError("MAC ADDRESS REQUIRED");
			phone.PlayClip(1);
			return;
		}

		processing = true;
		inputGrp.interactable = false;
		phone.StartProcessing();
		phone.loading.Show("CONNECTING TO " + mac.ToUpper());

		Dictionary<string, string> args = new Dictionary<string, string>();
		args.Add("mac", mac);
		args.Add("vendor", inputVendor.text.Trim());
		APIController.GetInstance().Request("/phone", args, OnPhoneData, OnAPIError);
	}

	void OnPhoneData(JSONNode data)
	{
		if (this == null)
		{
			return;
		}

		if (!data["success"].AsBool)
		{
			Fail(data["data"]["message"].Value);
			return;
		}

		phoneData = data["data"];
		phone.loading.Load("EXTRACTING DATA", loadingTime, Unlock);
	}

	void OnAPIError(string e)
	{
		if (this != null)
		{
			Fail("CONNECTION FAILED");
		}
	}

	void Fail(string msg)
	{
		processing = false;
		inputGrp.interactable = true;
		phone.loading.Hide();
		phone.StopProcessing();
		phone.SetError(msg);
		phone.PlayClip(1);
		if (window != null)
		{
			window.OnProcessComplete();
		}
	}

	/// <summary>
	/// Hands each part of the phone's data to its app; an app without data hides its icon.
	/// </summary>
	void Unlock()
	{
		if (this == null)
		{
			return;
		}

		processing = false;
		unlocked = true;

		phone.header.SetProvider(phoneData["provider"].Value);
		phone.header.FadeIn();

		phone.calls.SetCalls(phoneData["calls"]);
		phone.contacts.SetContacts(phoneData["contacts"], phoneData["agentContact"].AsBool);
		phone.emails.SetEmails(phoneData["emails"]);
		phone.keyless.SetLog(phoneData["keyless"]);
		phone.messages.SetMessages(phoneData["messages"]);
		phone.notes.SetNotes(phoneData["notes"]);

		JSONNode settings = phoneData["settings"];
		phone.settings.SetWifi(settings["wifi"]);
		phone.settings.SetInfo(settings["info"]);
		phone.settings.SetHotspot(settings["hotspot"]);
		phone.settings.SetIP(settings["ip"]);
		phone.settings.SetNetworkGateway(settings["gateway"]);

		phone.loading.Hide();
		phone.home.Show();
		phone.Activate();
		phone.StopProcessing();
		phone.PlayClip(0);

		if (window != null)
		{
			window.OnProcessComplete();
		}

		Dictionary<string, string> command = new Dictionary<string, string>();
		command.Add("command", "phone-intrusion");
		command.Add("target", inputMac.text.Trim());
		MissionCenter.GetInstance().RegisterSuccessfulCommand(command);
	}
}
