// Stand-in for UnityEngine's player services (Time, Debug, Application, Screen, Input, PlayerPrefs, Resources, JsonUtility, scenes, attributes).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime => Engine.DeltaTime;
		/// <summary>
		/// Both deltaTime and unscaledDeltaTime return the same Engine.DeltaTime here, whereas
		/// Unity scales only deltaTime by timeScale.
		/// </summary>
		public static float unscaledDeltaTime => Engine.DeltaTime;
		/// <summary>
		/// The setter discards its value and the getter returns the frame's delta time, while in
		/// Unity fixedDeltaTime is a separate, settable fixed step.
		/// </summary>
		public static float fixedDeltaTime { get { return Engine.DeltaTime; } set { } }
		public static float time => (float)Engine.time;
		public static float realtimeSinceStartup => (float)Engine.time;
		public static int frameCount => Engine.frame;
		public static float timeScale { get; set; } = 1f;
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild => true;
		/// <summary>
		/// Every overload writes to standard error and drops the context object.
		/// </summary>
		static void Write(string prefix, object message) => Console.Error.WriteLine(prefix + (message ?? "Null"));
		public static void Log(object message) => Write("", message);
		public static void Log(object message, Object context) => Write("", message);
		public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogWarning(object message, Object context) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
		public static void LogError(object message, Object context) => Write("Error: ", message);
		public static void LogException(Exception exception) => Write("Exception: ", exception);
		public static void LogException(Exception exception, Object context) => Write("Exception: ", exception);
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
	}


	public static class Application
	{
		public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-persistent");
		public static bool isEditor => false;
		public static bool runInBackground { get; set; }
		public static void Quit() => Engine.QuitRequested = true;
		/// <summary>
		/// Only prints the URL to standard output, while Unity opens it in the default browser.
		/// </summary>
		public static void OpenURL(string url) => Console.Out.WriteLine("OpenURL " + url);
	}

	public static class Screen
	{
		/// <summary>
		/// These start at 1920 by 1080 rather than the real display size and change only through
		/// SetResolution.
		/// </summary>
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static bool fullScreen { get; set; } = true;
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308, LeftCommand = 310, RightCommand = 309,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}

	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(), hold = new HashSet<KeyCode>();
		static HashSet<int> mDown = new HashSet<int>(), mHeld = new HashSet<int>(), mUp = new HashSet<int>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }
		public static string inputString { get; private set; } = "";
		public static bool anyKeyDown => down.Count > 0 || mDown.Count > 0 || inputString.Length > 0;
		public static bool anyKey => held.Count > 0 || hold.Count > 0 || mHeld.Count > 0 || inputString.Length > 0;
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKey(KeyCode key) => held.Contains(key) || hold.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static bool GetMouseButtonDown(int button) => mDown.Contains(button);
		public static bool GetMouseButton(int button) => mHeld.Contains(button);
		public static bool GetMouseButtonUp(int button) => mUp.Contains(button);
		/// <summary>
		/// An axis not set since the last EndFrame reads 0 here, while Unity throws an
		/// ArgumentException for an axis name missing from its input settings.
		/// </summary>
		public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

		// Stand-in API: what the driver feeds for the next frame.
		public static void PressKey(KeyCode key)
		{
			down.Add(key);
			held.Add(key);
			if (key >= KeyCode.A && key <= KeyCode.Z)
				inputString += (char)key;
			else if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
				inputString += (char)('0' + (key - KeyCode.Alpha0));
			else if (key >= KeyCode.Keypad0 && key <= KeyCode.Keypad9)
				inputString += (char)('0' + (key - KeyCode.Keypad0));
			else if (key == KeyCode.Return || key == KeyCode.KeypadEnter)
				inputString += "\n";
			else if (key == KeyCode.Backspace)
				inputString += "\b";
			else if (key == KeyCode.Space)
				inputString += " ";
		}
		public static void HoldKey(KeyCode key, bool pressed)
		{
			if (pressed && hold.Add(key))
				down.Add(key);
			else if (!pressed && hold.Remove(key))
				up.Add(key);
		}
		public static void TypeString(string text) => inputString += text;
		public static void ClickMouse(int button)
		{
			mDown.Add(button);
			mHeld.Add(button);
		}
		public static void SetAxis(string axisName, float value) => axes[axisName] = value;

		internal static void EndFrame()
		{
			up.Clear();
			up.UnionWith(held);
			down.Clear();
			held.Clear();
			mUp.Clear();
			mUp.UnionWith(mHeld);
			mDown.Clear();
			mHeld.Clear();
			axes.Clear();
			inputString = "";
		}
		internal static void Clear()
		{
			EndFrame();
			up.Clear();
			mUp.Clear();
			hold.Clear();
			mousePosition = Vector3.zero;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JToken> data;
		static string loadedFrom;
		static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");
		static Dictionary<string, JToken> D
		{
			get
			{
				if (data == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					data = new Dictionary<string, JToken>();
					try
					{
						if (File.Exists(loadedFrom))
							foreach (var p in JObject.Parse(File.ReadAllText(loadedFrom)).Properties())
								data[p.Name] = p.Value;
					}
					catch (Exception e) { Debug.LogException(e); }
				}
				return data;
			}
		}
		static bool Is(string key, JTokenType type, out JToken t) => D.TryGetValue(key, out t) && t.Type == type;
		public static int GetInt(string key, int defaultValue = 0) => Is(key, JTokenType.Integer, out var t) ? (int)t : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Is(key, JTokenType.Float, out var t) ? (float)t : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Is(key, JTokenType.String, out var t) ? (string)t : defaultValue;
		/// <summary>
		/// Each setter, DeleteKey and DeleteAll rewrite the whole prefs.json under
		/// persistentDataPath at once, where Unity writes to disk on Save or on quit.
		/// </summary>
		public static void SetInt(string key, int value) { D[key] = new JValue((long)value); Save(); }
		public static void SetFloat(string key, float value) { D[key] = new JValue((double)value); Save(); }
		public static void SetString(string key, string value) { D[key] = new JValue(value ?? ""); Save(); }
		public static bool HasKey(string key) => D.ContainsKey(key);
		public static void DeleteKey(string key) { D.Remove(key); Save(); }
		public static void DeleteAll() { D.Clear(); Save(); }
		public static void Save()
		{
			var o = new JObject();
			foreach (var p in D)
				o[p.Key] = p.Value;
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, o.ToString());
		}
		internal static void ResetCache() => data = null;
	}

	public class TextAsset : Object
	{
		byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }
		public string text => new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd();
		public byte[] bytes => data;
		public override string ToString() => text;
	}

	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Files are read straight from disk under dataPath and dataPath/Resources, trying the
		/// listed extensions; a request for Object itself is treated as a text request, so only
		/// text extensions are tried and any hit comes back as a TextAsset, unlike Unity.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			bool text = type.IsAssignableFrom(typeof(TextAsset));
			var exts = text ? new[] { ".json", ".txt", ".csv", ".bytes", ".xml", "" } : new[] { ".png", ".jpg", ".jpeg", "" };
			foreach (var dir in new[] { Application.dataPath, Path.Combine(Application.dataPath, "Resources") })
				foreach (var ext in exts)
				{
					var f = Path.Combine(dir, path + ext);
					if (!File.Exists(f))
						continue;
					var bytes = File.ReadAllBytes(f);
					var name = Path.GetFileNameWithoutExtension(path);
					if (text)
						return new TextAsset(bytes, name);
					var t = type.IsAbstract ? typeof(Engine).Assembly.GetType("UnityEngine.Texture2D") : type;
					if (t == null || !type.IsAssignableFrom(t))
						return null;
					var ctor = t.GetConstructor(new[] { typeof(int), typeof(int) });
					var o = (Object)(ctor != null ? ctor.Invoke(new object[] { 2, 2 }) : SceneFill.New(t));
					var li = t.GetMethods().FirstOrDefault(m => m.Name == "LoadImage" && m.GetParameters()[0].ParameterType == typeof(byte[]));
					li?.Invoke(o, li.GetParameters().Select((p, i) => i == 0 ? bytes : p.DefaultValue).ToArray());
					o.name = name;
					return o;
				}
			return null;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) => SceneFill.NewAsset(type, null, 0);
		public static ScriptableObject CreateInstance(string className)
		{
			var t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(x => x != null);
			return t != null ? CreateInstance(t) : null;
		}
	}

	public static class JsonUtility
	{
		class FieldsOnly : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type type)
			{
				return SceneFill.Fields(type, false).Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !typeof(Object).IsAssignableFrom(f.FieldType)).Cast<MemberInfo>().ToList();
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
			{
				var p = base.CreateProperty(member, ms);
				p.Readable = p.Writable = true;
				return p;
			}
		}
		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly(), ReferenceLoopHandling = ReferenceLoopHandling.Ignore };

		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
		public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
		public static object FromJson(string json, Type type) => JsonConvert.DeserializeObject(json, type, settings);
		public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, settings);
	}

	public sealed class SerializeField : Attribute { }
	public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8f; } public SpaceAttribute(float height) { this.height = height; } }
	public sealed class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	public sealed class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
	public sealed class ExecuteInEditMode : Attribute { }
	public sealed class DisallowMultipleComponent : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		/// <summary>
		/// Both are always true here, whatever scene was loaded.
		/// </summary>
		public bool isLoaded => true;
		public bool IsValid() => true;
	}

	public static class SceneManager
	{
		static Scene active = new Scene { name = "Main", buildIndex = 0 };
		public static event Action<string, int> LoadRequested;
		public static int sceneCount => 1;
		public static Scene GetActiveScene() => active;
		public static void SetActiveSceneName(string name, int buildIndex = 0) { active = new Scene { name = name, buildIndex = buildIndex }; }
		public static void LoadScene(string sceneName) => Load(sceneName, -1);
		public static void LoadScene(int sceneBuildIndex) => Load(null, sceneBuildIndex);
		/// <summary>
		/// The mode is dropped, so an Additive load acts as Single here, and like the other loads
		/// the active scene is replaced at once rather than on a later frame as in Unity.
		/// </summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode) => Load(sceneName, -1);
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Load(sceneName, -1);
			var op = new AsyncOperation();
			// The operation is already complete when returned, while Unity's asynchronous load
			// finishes over later frames.
			op.Complete();
			return op;
		}
		static void Load(string name, int index)
		{
			Debug.Log("LoadScene " + (name ?? index.ToString()));
			active = new Scene { name = name ?? index.ToString(), buildIndex = index };
			LoadRequested?.Invoke(name, index);
		}
	}
}
