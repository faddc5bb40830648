/*
 * Builds a list of DebugObject entries from a JSON sequence file and, when one is triggered,
 * replays that step. LoadSequence first selects a VPN network if one is named and hides this
 * window. It then dispatches on the step type (terminal, AR view, skin or choice screen), or else
 * on the app title, to one LaunchApp overload per app class, and that overload launches and
 * pre-fills the app from the step's values array. Completed steps call ReduceNumbersRequired,
 * which decrements the counter on currentObject, so currentObject must be set before a step runs.
 * Steps that need an app's UI to settle do their filling in coroutines, using fixed delays or
 * polling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A step's values array is read by position: each index holds an object, and the code reads a
/// fixed key at a fixed index, such as values[0]["value"] or values[3]["targetvpn"], so a step with
/// too few entries fails at the first missing index.
/// </summary>
public class DebugConsole : App
{
	[SerializeField]
	private DebugObject debugObjRef;
	[SerializeField]
	private Transform debugObjectParent;

	public TextAsset jsonRef;
	public TextAsset choiceJsonRef;
	/// <summary>
	/// Entry whose counter ReduceNumbersRequired decrements; if it is null, that call throws.
	/// </summary>
	public DebugObject currentObject;
	/// <summary>
	/// Parsed from jsonRef in Init; its data.sequence array drives the list.
	/// </summary>
	private JSONNode node;
	/// <summary>
	/// Parsed from choiceJsonRef in Init; LoadChoiceScreen reads data.result.config from it.
	/// </summary>
	private JSONNode choiceNode;
	public List<App> consoleApps = new List<App>();

	public override void Start()
	{
		base.Start();
	}

	public override void Init()
	{
		base.Init();
		node = JSON.Parse(jsonRef.text);
		choiceNode = JSON.Parse(choiceJsonRef.text);
		Debug.Log(node["data"]["sequence"].AsArray.Count);
		// Each clone is activated only after SetValues has filled it from its sequence element.
		foreach (JSONNode jsonnode in node["data"]["sequence"].AsArray)
		{
			var debugObject = Instantiate<DebugObject>(debugObjRef, debugObjectParent);
			debugObject.SetValues(jsonnode);
			debugObject.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// CheckVPN runs before anything is launched, so the network is already selected when the app
	/// starts. For the terminal, arview, skins and choice types, the app argument is not used for
	/// the launch; the terminal overload launches by command. app.appTitle is read only when the
	/// type is none of those four, and a null app would throw there.
	/// </summary>
	public void LoadSequence(App app, JSONArray values, string vpn, string type, Vector2 pos)
	{
		CheckVPN(vpn);
		window.Hide();
		if (type == "terminal")
		{
			LaunchApp(app as AppTerminal, values, values[0]["value"].Value, pos);
			return;
		}
		if (type == "arview")
		{
			LaunchAR(values[0]["arview"].AsInt, values);
			return;
		}
		if (type == "skins")
		{
			ChangeSkin(values[0]["skinVal"].AsInt);
			return;
		}
		if (type == "choice")
		{
			LoadChoiceScreen();
			return;
		}
		// Titles must match exactly. An unmatched title launches nothing and never decrements the
		// counter.
		switch (app.appTitle)
		{
		case "External Mapping":
			LaunchApp(app as ExternalMapping, values, pos);
			return;
		case "Password Attack":
			LaunchApp(app as PasswordAttack, values, pos);
			return;
		case "FOXACID Server":
			LaunchApp(app as FoxacidServer, values, pos);
			return;
		case "File Browser":
			LaunchApp(app as FileBrowser, values, pos);
			return;
		case "Phone CID Backdoor":
			LaunchApp(app as PhoneRemote, values, pos);
			return;
		case "Drone Feed":
			LaunchApp(app as DroneFeed, values, pos);
			return;
		case "Hivemind Remote":
			LaunchApp(app as HivemindBrowser, values, pos);
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// An empty vpn skips everything. Each network whose address text equals vpn gets
	/// QuickConnection. Only networks that are also available and visible first become the player's
	/// saved network, activate their category filter, refilter the list and are highlighted.
	/// </summary>
	private void CheckVPN(string vpn)
	{
		if (vpn != string.Empty)
		{
			foreach (TurbineC2Network turbineC2Network in TurbineC2Registry.GetInstance().networks)
			{
				if (turbineC2Network.address.text == vpn)
				{
					if (turbineC2Network.isAvailable && turbineC2Network.isVisible)
					{
						PlayerController.GetInstance().SetNetwork(turbineC2Network.data["id"].AsInt);
						PlayerController.GetInstance().Save();
						turbineC2Network.UpdateNetwork();
						foreach (TurbineC2Filter turbineC2Filter in TurbineC2Registry.GetInstance().filters)
						{
							// The category is uppercased before comparison, so a category "media"
							// activates a filter titled "MEDIA".
							if (turbineC2Network.data["category"].Value.ToUpper() == turbineC2Filter.title.text)
							{
								turbineC2Filter.Activate();
							}
						}
						TurbineC2Registry.GetInstance().FilterNetworks();
						turbineC2Network.Highlight();
					}
					turbineC2Network.QuickConnection();
				}
			}
		}
	}

	public void LoadChoiceScreen()
	{
		ChoiceEventBox.GetInstance().ResetPreviewResult();
		ChoiceEventBox.GetInstance().terminal.gameObject.SetActive(false);
		ChoiceEventBox.GetInstance().choiceFader.FadeIn(0f, 0f);
		ChoiceEventBox.GetInstance().InitChoice(choiceNode["data"]["result"]["config"]);
		// isDebugChoice is set before FadeIn, so it is already true when the box appears.
		ChoiceEventBox.GetInstance().isDebugChoice = true;
		ChoiceEventBox.GetInstance().FadeIn();
		ReduceNumbersRequired();
	}

	public void ChangeSkin(int skinVal)
	{
		GameController.GetInstance().SelectTheme(skinVal, true);
		ReduceNumbersRequired();
	}

	/// <summary>
	/// The active view is checked after ToggleView(ar) has switched it. Xkeyscore decrements the
	/// counter at once, while the MITM and satellite views decrement at the end of their
	/// coroutines. Any other view type never decrements it.
	/// </summary>
	public void LaunchAR(int ar, JSONArray values)
	{
		ARController.GetInstance().ToggleView(ar);
		if (ARController.GetInstance().activeView is XkeyscoreView)
		{
			XkeyscoreView.GetInstance().UnlockItem("Xkeyscore-Test", true, null, null);
			ReduceNumbersRequired();
			return;
		}
		if (ARController.GetInstance().activeView is ManInTheMiddleView)
		{
			StartCoroutine(LaunchMITM(values));
			return;
		}
		if (ARController.GetInstance().activeView is SatelliteView)
		{
			StartCoroutine(LaunchSatView(values));
		}
	}

	/// <summary>
	/// The 3.5 s wait gives ScanForHosts time to fill both host lists. The victim IP is read from
	/// values[1] and the router IP from values[2], and then every attack item titled "ARP" is
	/// selected.
	/// </summary>
	private System.Collections.IEnumerator LaunchMITM(JSONArray values)
	{
		ManInTheMiddleView.GetInstance().ScanForHosts();
		yield return new WaitForSeconds(3.5f);
		SelectMITMTargets(ManInTheMiddleView.GetInstance().hostList1, ManInTheMiddleView.GetInstance().target1, values, 1, "victim");
		SelectMITMTargets(ManInTheMiddleView.GetInstance().hostList2, ManInTheMiddleView.GetInstance().target2, values, 2, "router");
		foreach (AttackItem attackItem in ManInTheMiddleView.GetInstance().attackItems)
		{
			if (attackItem.title == "ARP")
			{
				ManInTheMiddleView.GetInstance().SelectAttack(attackItem);
			}
		}
		ReduceNumbersRequired();
		yield break;
	}

	/// <summary>
	/// Selects each host in the list whose ip equals values[i][type]; if none match, nothing is
	/// selected.
	/// </summary>
	private static void SelectMITMTargets(HostList hostlist, HostItem item, JSONArray values, int i, string type)
	{
		foreach (HostItem hostItem in hostlist.hosts)
		{
			if (hostItem.ip == values[i][type].Value)
			{
				item = hostItem;
				hostlist.SelectItem(hostItem);
			}
		}
	}

	/// <summary>
	/// Latitude comes from values[1], longitude from values[2] and the plate from values[3]. The 5
	/// s wait comes after InitCoordinates and before the first option is opened and filled.
	/// </summary>
	private IEnumerator LaunchSatView(JSONArray values)
	{
		SatelliteView.GetInstance().latInput.text = values[1]["lat"].Value;
		SatelliteView.GetInstance().lonInput.text = values[2]["long"].Value;
		SatelliteView.GetInstance().InitCoordinates();
		yield return new WaitForSeconds(5f);
		SatelliteView.GetInstance().optionsManager.options[0].ToggleContent();
		SatelliteView.GetInstance().optionsManager.options[0].input.text = values[3]["plate"].Value;
		ReduceNumbersRequired();
		yield break;
	}

	/// <summary>
	/// The zone index comes from values[0]["value"]. SetActiveZone must run before LoadBlueprint,
	/// because the blueprint and address are read from activeZone. Any open internal or external
	/// map is quit first, so only the newly launched external map stays referenced in HivemindView.
	/// </summary>
	public void LaunchApp(ExternalMapping mapping, JSONArray values, Vector2 pos)
	{
		HivemindView.GetInstance().globeLayer.SetActiveZone(HivemindView.GetInstance().globeLayer.zones[values[0]["value"].AsInt]);
		HivemindView.GetInstance().UnlockZone(HivemindView.GetInstance().globeLayer.zones[values[0]["value"].AsInt]);
		if (HivemindView.GetInstance().internalMap != null)
		{
			HivemindView.GetInstance().internalMap.QuitApp();
		}
		if (HivemindView.GetInstance().externalMap != null)
		{
			HivemindView.GetInstance().externalMap.QuitApp();
		}
		HivemindView.GetInstance().externalMap = (AppManager.GetInstance().LaunchApp(mapping) as ExternalMapping);
		HivemindView.GetInstance().externalMap.LoadBlueprint(HivemindView.GetInstance().globeLayer.activeZone.extBlueprint, HivemindView.GetInstance().globeLayer.activeZone.address);
		HivemindView.GetInstance().externalMap.GetComponent<RectTransform>().anchoredPosition = pos;
		ReduceNumbersRequired();
	}

	public void LaunchApp(PasswordAttack p, JSONArray values, Vector2 pos)
	{
		// Server and username are set at once from values[0] and values[1]; the rest is filled by
		// the coroutine after 3 s.
		PasswordAttack passwordAttack = AppManager.GetInstance().LaunchApp(p) as PasswordAttack;
		passwordAttack.AutoInit(values[0]["server"].Value, values[1]["username"].Value);
		StartCoroutine(delayPassWord(passwordAttack, values));
		passwordAttack.GetComponent<RectTransform>().anchoredPosition = pos;
	}

	/// <summary>
	/// Turns on dictionary 1 and shows the PRINCE fields. It fills three basic fields from
	/// values[2..4] and five advanced fields from values[5..9], so the array needs at least 10
	/// entries.
	/// </summary>
	private System.Collections.IEnumerator delayPassWord(PasswordAttack p, JSONArray values)
	{
		yield return new WaitForSeconds(3f);
		p.form.dictionaries[1].toggle.isOn = true;
		p.form.dictionaries[1].OnClick();
		p.form.OnDictionaryChange();
		p.form.ShowPrince();
		p.form.princeBasic[0].field.text = values[2]["firstname"].Value;
		p.form.princeBasic[1].field.text = values[3]["lastname"].Value;
		p.form.princeBasic[2].field.text = values[4]["age"].Value;
		p.form.princeAdvanced[0].field.text = values[5]["keyword0"].Value;
		p.form.princeAdvanced[1].field.text = values[6]["keyword1"].Value;
		p.form.princeAdvanced[2].field.text = values[7]["keyword2"].Value;
		p.form.princeAdvanced[3].field.text = values[8]["keyword3"].Value;
		p.form.princeAdvanced[4].field.text = values[9]["keyword4"].Value;
		ReduceNumbersRequired();
		yield break;
	}

	public void LaunchApp(FoxacidServer foxRef, JSONArray values, Vector2 pos)
	{
		FoxacidServer foxacidServer = AppManager.GetInstance().LaunchApp(foxRef) as FoxacidServer;
		// Targets indices 0, 2 and 1 receive values 3, 4 and 5: targets[1] gets the port and
		// targets[2] gets the technology.
		foxacidServer.settings.targets[0].text = values[3]["targetvpn"].Value;
		foxacidServer.settings.targets[2].text = values[4]["technology"].Value;
		foxacidServer.settings.targets[1].text = values[5]["port"].Value;
		foxacidServer.GetComponent<RectTransform>().anchoredPosition = pos;
		StartCoroutine(delayFoxAcid(foxacidServer, values));
	}

	private System.Collections.IEnumerator delayFoxAcid(FoxacidServer f, JSONArray values)
	{
		// Polls once a second and waits for as long as the inventory has not instantiated its
		// items.
		while (!(f.inventory.hasInstantiatedItems))
		{
			yield return new WaitForSeconds(1f);
		}
		// Delivery, exploit and rootkit names come from values[0], values[1] and values[2]. Every
		// item whose title matches is attributed.
		foreach (DeliveryItems deliveryItems in f.inventory.deliveryItems)
		{
			Debug.Log(deliveryItems.Title.text);
			if (deliveryItems.Title.text == values[0]["delivery"].Value)
			{
				deliveryItems.AttributeItem();
			}
		}
		foreach (ExploitItems exploitItems in f.inventory.exploitItems)
		{
			if (exploitItems.Title.text == values[1]["exploit"].Value)
			{
				exploitItems.AttributeItem();
			}
		}
		foreach (RootkitItems rootkitItems in f.inventory.rootkitItems)
		{
			if (rootkitItems.Title.text == values[2]["rootkit"].Value)
			{
				rootkitItems.AttributeItem();
			}
		}
		ReduceNumbersRequired();
		yield break;
	}

	public void LaunchApp(DroneFeed feed, JSONArray values, Vector2 pos)
	{
		// Must run first, because it sets the active zone whose internal blueprint and address are
		// loaded below.
		SetHiveMindCompleted(values);
		DroneFeed droneFeed = AppManager.GetInstance().LaunchApp(feed) as DroneFeed;
		droneFeed.GetComponent<RectTransform>().anchoredPosition = pos;
		droneFeed.LoadBlueprint(HivemindView.GetInstance().globeLayer.activeZone.intBlueprint, HivemindView.GetInstance().globeLayer.activeZone.address);
		droneFeed.Init();
		StartCoroutine(delayDroneFeed(droneFeed));
	}

	private System.Collections.IEnumerator delayDroneFeed(DroneFeed droneFeed)
	{
		// After 1 s, every blueprint node is added as a dictionary target and a fingerprint, then
		// the title and grid are updated.
		yield return new WaitForSeconds(1f);
		DroneFeedSet(droneFeed);
		droneFeed.title = HivemindView.GetInstance().globeLayer.activeZone.title;
		droneFeed.grid.UpdateBlueprint();
		ReduceNumbersRequired();
		yield break;
	}
	public void LaunchApp(FileBrowser fileBrowser, JSONArray values, Vector2 pos)
	{
		FileBrowser fileBrowser2 = AppManager.GetInstance().LaunchApp(fileBrowser) as FileBrowser;
		fileBrowser2.sInput.text = values[0]["target"].Value;
		// Detection starts after the target is set but before the username and password fields are
		// filled.
		fileBrowser2.StartDetect();
		fileBrowser2.uInput.text = values[1]["username"].Value;
		fileBrowser2.pInput.text = values[2]["password"].Value;
		fileBrowser2.GetComponent<RectTransform>().anchoredPosition = pos;
		ReduceNumbersRequired();
	}

	public void LaunchApp(PhoneRemote phone, JSONArray values, Vector2 pos)
	{
		PhoneRemote phoneRemote = AppManager.GetInstance().LaunchApp(phone) as PhoneRemote;
		phoneRemote.GetComponent<RectTransform>().anchoredPosition = pos;
		phoneRemote.inputMac.text = values[0]["MAC"].Value;
		phoneRemote.inputVendor.text = values[1]["vendor"].Value;
		phoneRemote.StartIntrusion();
		ReduceNumbersRequired();
	}

	public void LaunchApp(HivemindBrowser browser, JSONArray values, Vector2 pos)
	{
		SetHiveMindCompleted(values);
		// The command is read from values[14], and SetHiveMindCompleted reads indices up to 13, so
		// the array needs 15 entries. The app is launched from the command, not from the browser
		// argument.
		TerminalCommandRequest terminalCommandRequest = new TerminalCommandRequest(values[14]["command"].Value);
		HivemindBrowser hivemindBrowser = AppManager.GetInstance().LaunchApp(terminalCommandRequest.command) as HivemindBrowser;
		hivemindBrowser.autoLoadCommand = terminalCommandRequest;
		hivemindBrowser.GetComponent<RectTransform>().anchoredPosition = pos;
		hivemindBrowser.sidebar.HideTabs();
		hivemindBrowser.sidebar.tabs[0].visibleOnStart = false;
		hivemindBrowser.sidebar.tabs[1].FadeIn(0.2f);
		ReduceNumbersRequired();
	}
	/// <summary>
	/// Terminals are launched by the command string, and the app argument is not used. An exact
	/// type match picks the handling: HostFingerprint gets cannotBan, AirCrack runs scripted
	/// commands, and any other type decrements the counter at once.
	/// </summary>
	public void LaunchApp(AppTerminal app, JSONArray values, string commandRequest, Vector2 pos)
	{
		TerminalCommandRequest terminalCommandRequest = new TerminalCommandRequest(commandRequest);
		var terminalRef = AppManager.GetInstance().LaunchApp(terminalCommandRequest.command) as AppTerminal;
		terminalRef.autoLoadCommand = terminalCommandRequest;
		terminalRef.GetComponent<RectTransform>().anchoredPosition = pos;
		if (terminalRef.GetType() == typeof(HostFingerprint))
		{
			var hostFingerPrint = terminalRef as HostFingerprint;
			hostFingerPrint.cannotBan = true;
			ReduceNumbersRequired();
			return;
		}
		if (terminalRef.GetType() != typeof(AirCrack))
		{
			ReduceNumbersRequired();
			return;
		}
		StartCoroutine(RunAirCrack(terminalRef, values));
	}

	/// <summary>
	/// values[0] holds the launch command, so scripted commands start at index 1. Each one is
	/// typed, validated and cleared, with 7 s between commands. For example, three entries give 8 +
	/// 7 + 7 = 22 s before the counter drops.
	/// </summary>
	private IEnumerator RunAirCrack(AppTerminal app, JSONArray values)
	{
		yield return new WaitForSeconds(8f);
		int i = 1;
		while (i < values.Count)
		{
			string command = values[i]["value"].Value;
			app.terminal.input.text = command;
			app.terminal.ValidateCommand(command);
			app.terminal.input.text = string.Empty;
			yield return new WaitForSeconds(7f);
			i++;
		}
		ReduceNumbersRequired();
		yield break;
	}

	public void ReduceNumbersRequired()
	{
		currentObject.ReduceNumAppsInstantiated(1);
	}
	private void SetPos(App app, Vector2 pos)
	{
		app.GetComponent<RectTransform>().anchoredPosition = pos;
	}

	private void DroneFeedSet(DroneFeed d)
	{
		foreach (InternalNetworkNode internalNetworkNode in d.grid.blueprint.nodes)
		{
			PlayerController.GetInstance().AddDictionaryTarget(internalNetworkNode.fullPath);
			PlayerController.GetInstance().AddFingerprint(internalNetworkNode.fullPath);
		}
		// Saved once after all nodes have been added.
		PlayerController.GetInstance().Save();
	}

	/// <summary>
	/// The zone index comes from values[13] and the node index from values[0]["nodeVal"], and that
	/// node is marked scanned, hacked and external. The progress record keyed by the address in
	/// values[1] has its fields overwritten from values[2..10]. Pattern and registry are appended
	/// only if they are absent, so replaying a step does not duplicate them. The record is then
	/// written back and saved.
	/// </summary>
	private void SetHiveMindCompleted(JSONArray values)
	{
		HivemindView.GetInstance().globeLayer.SetActiveZone(HivemindView.GetInstance().globeLayer.zones[values[13]["value"].AsInt]);
		PlayerController.GetInstance().SetHVMScanned(values[0]["nodeVal"].AsInt);
		PlayerController.GetInstance().SetHVMHacked(values[0]["nodeVal"].AsInt);
		PlayerController.GetInstance().SetHVMExt(values[0]["nodeVal"].AsInt);
		HivemindView.GetInstance().UnlockZone(HivemindView.GetInstance().globeLayer.zones[values[13]["value"].AsInt]);
		HivemindView.GetInstance().ActivateZone(HivemindView.GetInstance().globeLayer.zones[values[13]["value"].AsInt]);
		HivemindProgress hivemindProgress = PlayerController.GetInstance().GetHivemindProgress(values[1]["address"].Value);
		hivemindProgress.address = values[1]["address"].Value;
		hivemindProgress.picture = values[2]["picture"].Value;
		hivemindProgress.firstname = values[3]["firstname"].Value;
		hivemindProgress.lastname = values[4]["lastname"].Value;
		hivemindProgress.age = values[5]["age"].AsInt;
		hivemindProgress.signature = values[6]["signature"].Value;
		hivemindProgress.username = values[7]["username"].Value;
		hivemindProgress.mac = values[8]["mac"].Value;
		hivemindProgress.vendor = values[9]["vendor"].Value;
		hivemindProgress.password = values[10]["password"].Value;
		if (!hivemindProgress.pattern.Contains(values[11]["pattern"].Value))
		{
			hivemindProgress.pattern.Add(values[11]["pattern"].Value);
		}
		if (!hivemindProgress.hackedRegistries.Contains(values[12]["registries"].Value))
		{
			hivemindProgress.hackedRegistries.Add(values[12]["registries"].Value);
		}
		PlayerController.GetInstance().SetHivemindProgress(values[1]["address"].Value, hivemindProgress);
		PlayerController.GetInstance().Save();
	}
}
