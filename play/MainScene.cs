// The main scene, as the engine would load it: the folders, the web setting pointing at the server
// stand-ins, and a root object for each of the game's scene singletons, with its real component.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class MainScene
{
	public static string RepoRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (dir != null && !Directory.Exists(Path.Combine(dir, "data")))
			dir = Path.GetDirectoryName(dir);
		return dir ?? Directory.GetCurrentDirectory();
	}

	public static void Load(string saveDir = null)
	{
		Application.dataPath = Path.Combine(RepoRoot(), "data");
		Application.persistentDataPath = saveDir ?? Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-save");
		Directory.CreateDirectory(Application.persistentDataPath);
		WebSettings.Proxy = GameServer.Start();
		foreach (Type type in SceneSingletons())
			if (UnityEngine.Object.FindObjectOfType(type) == null)
				new GameObject(type.Name).AddComponent(type);
		Wire();
	}

	// What the scene file holds beyond its objects: the earth's container, the data files and the settings
	// of the inspector that the jobs need.
	static void Wire()
	{
		Earth earth = UnityEngine.Object.FindObjectOfType<Earth>();
		earth.transform.SetParent(new GameObject("EarthContainer").transform, false);
		MissionCenter missions = UnityEngine.Object.FindObjectOfType<MissionCenter>();
		missions.theatersData = Directory.GetFiles(Path.Combine(Application.dataPath, "theaters"), "*.json").OrderBy(f => f).Select(Data).ToList();
		missions.theatersDemo = missions.theatersData;
		UnityEngine.Object.FindObjectOfType<XkeyscoreView>().dataRecords = Data("xkeyscore-records.json");
		UnityEngine.Object.FindObjectOfType<AgentProfile>().missionInventory = Data("mission_inventory.json");
		Set(UnityEngine.Object.FindObjectOfType<FactionInventory>(), "itemJSon", Data("faction_items.json"));
		UnityEngine.Object.FindObjectOfType<PlayFabController>().titleId = "LOCAL";
		// The AR views, by the index the nav and the tools open them with.
		UnityEngine.Object.FindObjectOfType<ARController>().views = new List<ARView> { UnityEngine.Object.FindObjectOfType<HivemindView>(),
			UnityEngine.Object.FindObjectOfType<ManInTheMiddleView>(), UnityEngine.Object.FindObjectOfType<SatelliteView>(), null,
			UnityEngine.Object.FindObjectOfType<XkeyscoreView>(), UnityEngine.Object.FindObjectOfType<TurbineC2Registry>(),
			UnityEngine.Object.FindObjectOfType<CaseFile>() };
		new GameObject("QuitBox").AddComponent<QuitBox>();
		foreach (LineDrawer drawer in UnityEngine.Object.FindObjectsOfType<LineDrawer>(true))
			drawer.newDynamicLine.AddComponent<LineObjectDynamic>();
		// No chapter is open when the game starts.
		foreach (Vignette vignette in UnityEngine.Object.FindObjectsOfType<Vignette>(true))
			vignette.chapter = null;
		AgentProfile profile = UnityEngine.Object.FindObjectOfType<AgentProfile>();
		profile.tabs.Add(Child<CanvasTab>(profile, "itemsTab"));
		profile.filters.Add(Child<CanvasTab>(profile, "allFilter"));
		HivemindView hivemind = UnityEngine.Object.FindObjectOfType<HivemindView>();
		hivemind.layers.Add(Child<HivemindLayer>(hivemind, "layer0"));
		// The zone pool's values, as the scene holds them before the pool builds itself in Awake.
		MonoPool zones = hivemind.globeLayer.srcZonesPool;
		zones.Capacity = 16;
		zones.Prototype.AddComponent<HivemindZone>();
		zones.Prototype.SetActive(false);
		typeof(MonoPool).GetMethod("Awake", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(zones, null);
		if (hivemind.internalGraph.GetComponents<InternalConsole>().Length == 0)
			hivemind.internalGraph.gameObject.AddComponent<InternalConsole>();
		// The case file's sections: 0 overview, 1 credentials, 2 documents.
		CaseFile caseFile = UnityEngine.Object.FindObjectOfType<CaseFile>();
		for (int i = 0; i < 3; i++)
			caseFile.navItems.Add(Child<CaseFileNavItem>(caseFile, "section" + i));
		// A panel's grp is the CanvasGroup on its own object; the art lists hold blank placeholders.
		foreach (MonoBehaviour c in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>(true))
		{
			FillArt(c);
			FieldInfo grp = c.GetType().GetField("grp");
			if (grp == null || grp.FieldType != typeof(CanvasGroup))
				continue;
			if (grp.GetValue(c) is CanvasGroup child && child.gameObject != c.gameObject && child.name == "grp")
				UnityEngine.Object.DestroyImmediate(child.gameObject);
			grp.SetValue(c, c.GetComponent<CanvasGroup>());
		}
		// The terminal tools the desktop launches, by their commands.
		AppManager apps = UnityEngine.Object.FindObjectOfType<AppManager>();
		Tool<NMAP>(apps, "nmap", "portscan", "render");
		Tool<WMIScanner>(apps, "netscan", "dig");
		Tool<DnsVhostMapping>(apps, "sfuzzer", "osintscan");
		Tool<HostFingerprint>(apps, "fingerprint");
		Tool<HydraTerminal>(apps, "connect");
		Tool<HivemindBrowser>(apps, "hvm");
		Tool<AirCrack>(apps, "airodump", "aircrack");
		// Apps and player badges are prefabs: copies of them run, in windows and per player.
		foreach (App app in UnityEngine.Object.FindObjectsOfType<App>())
			app.gameObject.SetActive(false);
		foreach (MultiplayerPlayerRef player in UnityEngine.Object.FindObjectsOfType<MultiplayerPlayerRef>())
			player.gameObject.SetActive(false);
	}

	static void FillArt(MonoBehaviour c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
				continue;
			Type item = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : null;
			if (item != typeof(Sprite) && item != typeof(Texture2D) && item != typeof(Texture))
				continue;
			var art = (System.Collections.IList)f.GetValue(c);
			if (art != null && art.Count > 0)
				continue;
			Array blanks = Array.CreateInstance(item, 8);
			for (int i = 0; i < blanks.Length; i++)
			{
				var tex = new Texture2D(2, 2);
				blanks.SetValue(item == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, 2, 2), Vector2.zero) : (object)tex, i);
			}
			f.SetValue(c, f.FieldType.IsArray ? blanks : Activator.CreateInstance(f.FieldType, blanks));
		}
	}

	static void Tool<T>(AppManager apps, params string[] commands) where T : App
	{
		T app = Child<T>(apps, typeof(T).Name);
		apps.systemApps.Add(app);
		foreach (string command in commands)
			apps.appCommands.Add(new AppManager.AppCommand { command = command, app = app });
	}

	static T Child<T>(Component parent, string name) where T : Component
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	static TextAsset Data(string file)
	{
		string path = Path.IsPathRooted(file) ? file : Path.Combine(Application.dataPath, file);
		return new TextAsset(File.ReadAllText(path)) { name = Path.GetFileNameWithoutExtension(path) };
	}

	static void Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
	}

	public static void Unload()
	{
		Engine.Reset();
		GameServer.Stop();
	}

	// The game's scene singletons: components reached through a static GetInstance() or Singleton<T>.Instance.
	public static Type[] SceneSingletons()
	{
		return typeof(MediaLoader).Assembly.GetTypes()
			.Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericType
				&& (t.GetMethod("GetInstance", BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null) != null
					|| (t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.Name == "Singleton`1")))
			.OrderBy(t => t.Name, StringComparer.Ordinal).ToArray();
	}
}
