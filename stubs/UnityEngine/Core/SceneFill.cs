// Stand-in for what scene and prefab files give the engine: serialized fields filled as a scene would, and Instantiate's deep copy.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class SceneFill
	{
		const int MaxDepth = 6;
		const BindingFlags Own = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static bool IsFramework(Assembly a)
		{
			var n = a.GetName().Name;
			return n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || n.StartsWith("Newtonsoft");
		}
		internal static bool IsGame(Type t) => t.Assembly != typeof(Engine).Assembly && !IsFramework(t.Assembly);
		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !IsFramework(t.Assembly)
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
		}
		static bool IsSingleton(Type t)
		{
			if (t.GetMethod("GetInstance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null)
				return true;
			for (var b = t.BaseType; b != null; b = b.BaseType)
				if (b.Name == "Singleton`1")
					return true;
			return false;
		}

		// The serialized fields a type declares, base types first; for stand-in types, every field (they have no scene).
		internal static List<FieldInfo> Fields(Type type, bool gameOnly)
		{
			var chain = new List<Type>();
			for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
				&& t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
				chain.Insert(0, t);
			var l = new List<FieldInfo>();
			foreach (var t in chain)
			{
				bool game = IsGame(t);
				if (gameOnly && !game)
					continue;
				foreach (var f in t.GetFields(Own))
				{
					if (f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (game && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))))
						continue;
					l.Add(f);
				}
			}
			return l;
		}

		internal static object New(Type t)
		{
			var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static ScriptableObject NewAsset(Type t, GameObject owner, int depth)
		{
			var so = (ScriptableObject)Activator.CreateInstance(t, true);
			Fill(so, owner, depth);
			Engine.Invoke(so, Engine.FindMethod(t, "Awake", 0), null);
			Engine.Invoke(so, Engine.FindMethod(t, "OnEnable", 0), null);
			return so;
		}

		internal static void Fill(object target, GameObject owner, int depth)
		{
			foreach (var f in Fields(target.GetType(), true))
			{
				if (f.GetValue(target) != null)
					continue;
				try
				{
					var v = Make(f.FieldType, f.Name, owner, depth);
					if (v != null)
						f.SetValue(target, v);
				}
				catch (Exception e) { Debug.LogException(e); }
			}
		}

		static object Make(Type t, string name, GameObject owner, int depth)
		{
			if (t == typeof(string))
				return "";
			if (t.IsArray)
				return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(t);
			if (t.IsValueType || t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || typeof(Delegate).IsAssignableFrom(t))
				return null;
			bool deep = depth < MaxDepth && owner != null;
			// Filling a null GameObject, Transform or Component field with a new child object, an
			// ancestor's component or a singleton departs from Unity, which leaves an unassigned
			// reference null.
			if (t == typeof(GameObject))
				return deep ? Child(owner, name) : null;
			if (typeof(Transform).IsAssignableFrom(t))
				return deep ? Child(owner, name).rt : null;
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour))
					return null;
				if (IsSingleton(t))
					return Engine.Find(t, true).FirstOrDefault() ?? Engine.AddComponent(new GameObject(t.Name), t, 0);
				if (owner != null)
					for (Transform a = owner.rt; a != null; a = a.parentT)
						foreach (var c in a.go.components)
							if (!c.destroyed && c.GetType() == t)
								return c;
				return deep ? Engine.AddComponent(Child(owner, name), t, depth + 1) : null;
			}
			if (typeof(ScriptableObject).IsAssignableFrom(t) && IsGame(t))
				return depth < MaxDepth ? NewAsset(t, owner, depth + 1) : null;
			if (typeof(Object).IsAssignableFrom(t))
			{
				if (t == typeof(TextAsset) || t == typeof(Object))
					return null;
				return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(null);
			}
			if (IsSerializableClass(t) && depth < MaxDepth)
			{
				var o = New(t);
				Fill(o, owner, depth + 1);
				return o;
			}
			return null;
		}

		static GameObject Child(GameObject owner, string name)
		{
			var g = new GameObject(name);
			g.rt.SetParent(owner.rt, false);
			return g;
		}
	}

	static class Cloner
	{
		static readonly object Skip = new object();

		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (original is null || original.destroyed)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.go;
			if (src == null)
			{
				// An object that is neither a GameObject nor a Component is copied member by
				// member, so its reference-type fields are shared with the original, while Unity's
				// copy gets its own serialized data.
				var o = original.Shallow();
				o.destroyed = false;
				o.name = original.name + "(Clone)";
				return o;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CopyTree(src, map);
			foreach (var p in map.ToList())
				if (p.Key is Component c && !(c is Transform))
				{
					if (c is Behaviour b)
						((Behaviour)p.Value).en = b.en;
					CopyFields(c, p.Value, map, 0);
				}
			root.name = src.name + "(Clone)";
			if (parent is null || parent.destroyed)
			{
				Engine.roots.Add(root);
				worldStays = true;
			}
			else
			{
				root.rt.parentT = parent;
				parent.children.Add(root.rt);
			}
			if (worldStays)
			{
				root.rt.position = src.rt.position;
				root.rt.rotation = src.rt.rotation;
			}
			if (pos.HasValue)
				root.rt.position = pos.Value;
			if (rot.HasValue)
				root.rt.rotation = rot.Value;
			if (root.activeInHierarchy)
				Engine.ActivationChanged(root, false);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map)
		{
			var g = new GameObject(s.name, false) { active = s.active, tag = s.tag, layer = s.layer };
			map[s] = g;
			map[s.rt] = g.rt;
			g.rt.CopyFrom(s.rt);
			foreach (var c in s.components.ToList())
				if (!(c is Transform) && !c.destroyed)
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					Engine.Attach(g, n);
					map[c] = n;
				}
			foreach (var ch in s.rt.children)
			{
				var cg = CopyTree(ch.go, map);
				cg.rt.parentT = g.rt;
				g.rt.children.Add(cg.rt);
			}
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			foreach (var f in SceneFill.Fields(from.GetType(), false))
			{
				var v = Copy(f.GetValue(from), map, depth);
				if (v != Skip)
					f.SetValue(to, v);
			}
		}

		static object Copy(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null)
				return null;
			if (v is Object o)
				return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsValueType || v is string)
				return v;
			if (v is Delegate || depth > 10)
				return Skip;
			if (v is Array a)
			{
				var e = t.GetElementType();
				if (typeof(Delegate).IsAssignableFrom(e))
					return Skip;
				var n = Array.CreateInstance(e, a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					var x = Copy(a.GetValue(i), map, depth + 1);
					n.SetValue(x == Skip ? null : x, i);
				}
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				if (typeof(Delegate).IsAssignableFrom(t.GetGenericArguments()[0]))
					return Skip;
				var n = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v)
				{
					var y = Copy(x, map, depth + 1);
					if (y != Skip)
						n.Add(y);
				}
				return n;
			}
			if (SceneFill.IsSerializableClass(t))
			{
				var n = SceneFill.New(t);
				CopyFields(v, n, map, depth + 1);
				return n;
			}
			return Skip;
		}
	}
}
