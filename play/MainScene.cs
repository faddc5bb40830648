// The main scene, as the engine would load it: the folders, the web setting pointing at the server
// stand-ins, and a root object for each of the game's scene singletons, with its real component.
using System;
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
