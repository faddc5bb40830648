// The player's hands and screen: text commands, one per line, with frames run between them.
//   wait S | show [PATH] | click PATH [Component.Method [arg]] | type PATH TEXT | key KEYCODE | file PATH | quit
// PATH is a '/'-separated path of object names from a root or from a uniquely named object, or a unique object name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Driver
{
	readonly TextWriter output;

	public Driver(TextWriter output)
	{
		this.output = output;
	}

	public void Run(TextReader input)
	{
		string line;
		// Checked before each read, so reading stops once it is set, even with lines left.
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
			Execute(line);
	}

	public void Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
			return;
		// Split at the first space only: "type Login/Name John Smith" gives "type" and "Login/Name
		// John Smith".
		string[] parts = line.Split(new[] { ' ' }, 2);
		string rest = parts.Length > 1 ? parts[1].Trim() : "";
		try
		{
			switch (parts[0])
			{
				case "wait":
					// Invariant culture parses "0.5" alike under any locale.
					Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
					break;
				case "show":
					Show(rest);
					break;
				case "click":
					Click(rest);
					Engine.Step();
					break;
				case "type":
					Type(rest);
					Engine.Step();
					break;
				case "key":
					// Case-insensitive, so "return" gives KeyCode.Return.
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
					Engine.Step();
					break;
				case "file":
					// Only queues the path; unlike click, type and key, no frame runs here.
					SFB.StandaloneFileBrowser.Answers.Enqueue(rest);
					break;
				case "quit":
					Application.Quit();
					Engine.Step();
					break;
				default:
					output.WriteLine("? unknown command: " + parts[0]);
					break;
			}
		}
		catch (Exception e) when (!(e is OutOfMemoryException))
		{
			output.WriteLine("? " + line + ": " + e.Message);
		}
	}

	void Click(string rest)
	{
		// At most three parts, so the argument after Component.Method may hold spaces.
		string[] args = rest.Split(new[] { ' ' }, 3);
		GameObject go = Find(args[0]);
		if (args.Length == 1)
		{
			// A false result is reported, not thrown.
			if (!PointerInput.Click(go))
				output.WriteLine("? nothing happens on a click on " + args[0]);
			return;
		}
		string[] target = args[1].Split('.');
		// The first component whose short type name matches is used.
		Component component = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == target[0]);
		if (component == null)
			throw new ArgumentException("no " + target[0] + " on " + args[0]);
		// Matches by name and arity (one parameter with an argument, none without), public or not;
		// the first such overload wins.
		MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.FirstOrDefault(m => m.Name == target[1] && m.GetParameters().Length == (args.Length > 2 ? 1 : 0));
		if (method == null)
			throw new ArgumentException("no method " + args[1]);
		object[] values = args.Length > 2 ? new[] { Convert(args[2], method.GetParameters()[0].ParameterType) } : null;
		try
		{
			method.Invoke(component, values);
		}
		catch (TargetInvocationException e)
		{
			// Errors inside the invoked method are logged, not printed as "?" lines.
			Debug.LogException(e.InnerException);
		}
	}

	/// <summary>
	/// Enums parse by name ignoring case; other types go through ChangeType, so "2.5" becomes 2.5f
	/// for a float parameter.
	/// </summary>
	static object Convert(string value, Type type)
	{
		if (type.IsEnum)
			return Enum.Parse(type, value, true);
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	void Type(string rest)
	{
		// The first word is the path, the rest (maybe empty) is the text.
		string[] args = rest.Split(new[] { ' ' }, 2);
		InputField field = Find(args[0]).GetComponents<Component>().OfType<InputField>().FirstOrDefault();
		if (!PointerInput.Type(field, args.Length > 1 ? args[1] : ""))
			output.WriteLine("? cannot type into " + args[0]);
	}

	public static GameObject Find(string path)
	{
		// Stays null when no start resolves the whole path, which ends in "no object".
		GameObject found = null;
		if (path.Contains("/"))
		{
			string[] names = path.Split('/');
			// Starts from every root with that name, else from the one object so named anywhere.
			IEnumerable<GameObject> starts = Engine.Roots.Where(r => r.name == names[0]).ToList();
			if (!starts.Any())
				starts = new[] { Find(names[0]) };
			foreach (GameObject root in starts)
			{
				Transform t = root.transform;
				// Each step prefers an active child of that name; the first start resolving the
				// whole path wins.
				for (int i = 1; i < names.Length && t != null; i++)
					t = Children(t).FirstOrDefault(c => c.name == names[i] && c.gameObject.activeInHierarchy)
						?? Children(t).FirstOrDefault(c => c.name == names[i]);
				if (t != null)
					return t.gameObject;
			}
		}
		else
		{
			List<GameObject> all = Engine.Roots.SelectMany(Descendants).Where(g => g.name == path).ToList();
			List<GameObject> active = all.Where(g => g.activeInHierarchy).ToList();
			// Ambiguous means two active namesakes, or none active and several inactive; one
			// active among inactive namesakes wins.
			if (active.Count > 1 || (active.Count == 0 && all.Count > 1))
				throw new ArgumentException("more than one object is named " + path);
			found = active.Count == 1 ? active[0] : all.FirstOrDefault();
		}
		if (found == null)
			throw new ArgumentException("no object " + path);
		return found;
	}

	static IEnumerable<Transform> Children(Transform t)
	{
		for (int i = 0; i < t.childCount; i++)
			yield return t.GetChild(i);
	}

	/// <summary>
	/// The object first, then its descendants depth first.
	/// </summary>
	static IEnumerable<GameObject> Descendants(GameObject go)
	{
		yield return go;
		foreach (Transform c in Children(go.transform))
			foreach (GameObject d in Descendants(c.gameObject))
				yield return d;
	}

	// Prints what a player reads under the path: each visible text, input field, toggle and button, under
	// the names of its parents; what is hidden (inactive, or under a faded-out CanvasGroup) is left out.
	void Show(string path)
	{
		// Lines checks only activeSelf and the object's own CanvasGroups, so the root's ancestors
		// are checked here.
		IEnumerable<GameObject> roots = path.Length > 0 ? new[] { Find(path) } : Engine.Roots;
		foreach (GameObject root in roots)
			if (root.activeInHierarchy && !Faded(root.transform.parent))
				foreach (string line in Lines(root, 0))
					output.WriteLine(line);
	}

	// The lines of an active object and its children, none when nothing in it is on screen.
	static List<string> Lines(GameObject go, int depth)
	{
		var lines = new List<string>();
		// Alpha at or below 0.01 counts as faded.
		if (!go.activeSelf || go.GetComponents<Component>().OfType<CanvasGroup>().Any(g => g.alpha <= 0.01f))
			return lines;
		// Children come first, so an object with nothing of its own still heads its visible
		// children.
		foreach (Transform c in Children(go.transform))
			lines.AddRange(Lines(c.gameObject, depth + 1));
		string own = Describe(go);
		if (own != null || lines.Count > 0)
			lines.Insert(0, new string(' ', depth * 2) + go.name + (own != null ? "  " + own : ""));
		return lines;
	}

	static bool Faded(Transform t)
	{
		// Walks up to the top; a null start means not faded.
		for (; t != null; t = t.parent)
			foreach (CanvasGroup g in t.gameObject.GetComponents<Component>().OfType<CanvasGroup>())
				if (g.alpha <= 0.01f)
					return true;
		return false;
	}

	static string Describe(GameObject go)
	{
		var bits = new List<string>();
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Behaviour b && !b.enabled)
				continue;
			// Text belonging to an input field is skipped since the field shows it; newlines print
			// as \n to keep one line.
			if (c is InputField f)
				bits.Add("[input: " + f.text + "]");
			else if (c is Text t && !string.IsNullOrEmpty(t.text) && t.color.a > 0.01f && !IsInputText(go))
				bits.Add("\"" + t.text.Replace("\n", "\\n") + "\"");
			else if (c is Toggle tg)
				bits.Add(tg.isOn ? "[x]" : "[ ]");
			else if (c is Button)
				bits.Add("[button]");
		}
		return bits.Count > 0 ? string.Join(" ", bits) : null;
	}

	static bool IsInputText(GameObject go)
	{
		// Only the direct parent's first InputField counts.
		InputField f = go.transform.parent == null ? null : go.transform.parent.GetComponents<Component>().OfType<InputField>().FirstOrDefault();
		return f != null && f.textComponent != null && f.textComponent.gameObject == go;
	}
}
