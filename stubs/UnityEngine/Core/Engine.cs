// Stand-in for the engine's player loop: frames with a fixed step, the message lifecycle, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Time advances by this same amount on every frame. In Unity the frame step varies with
		/// how long each frame really takes.
		/// </summary>
		public const float DeltaTime = 1f / 30f;
		public static event Action TweenUpdate;
		public static bool QuitRequested;
		public static List<Task> Pending = new List<Task>();
		public static IEnumerable<GameObject> Roots => roots.ToList();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double at;
			public float rate;
		}

		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<Component> all = new List<Component>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		internal static double time;
		internal static int frame, tick, order;
		static bool quitSent;
		const double Eps = 1e-6;

		public static void Run(float seconds)
		{
			double end = time + seconds;
			while (time < end - Eps && !QuitRequested)
				Step();
		}

		public static void Step()
		{
			Task[] tasks;
			lock (Pending)
			{
				tasks = Pending.ToArray();
				Pending.Clear();
			}
			if (tasks.Length > 0)
				try { Task.WaitAll(tasks, 30000); } catch (Exception) { }
			frame++;
			time += DeltaTime;
			var list = all.ToList();
			foreach (var c in list)
				TryStart(c);
			// Each Step runs FixedUpdate exactly once, on the same step as Update. Unity runs
			// FixedUpdate zero, one or several times per frame on its own fixed timestep.
			foreach (var c in list)
				if (c.msgs[(int)M.FixedUpdate] != null && Live(c))
					Call(c, M.FixedUpdate);
			foreach (var c in list)
				if (c.msgs[(int)M.Update] != null && Live(c))
				{
					TryStart(c);
					Call(c, M.Update);
				}
			RunRoutines(false);
			try { TweenUpdate?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
			foreach (var c in all.ToList())
				if (c.msgs[(int)M.LateUpdate] != null && Live(c) && c.started)
					Call(c, M.LateUpdate);
			RunRoutines(true);
			foreach (var i in invokes.ToList())
			{
				if (!invokes.Contains(i))
					continue;
				if (i.owner.destroyed)
					invokes.Remove(i);
				else if (time >= i.at - Eps)
				{
					if (i.rate > 0f)
						i.at += i.rate;
					else
						invokes.Remove(i);
					var m = FindMethod(i.owner.GetType(), i.method, 0);
					if (m == null)
						Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
					else
						Invoke(i.owner, m, null);
				}
			}
			var due = doomed.Where(d => d.Value <= time + Eps).ToList();
			doomed.RemoveAll(d => d.Value <= time + Eps);
			foreach (var d in due)
				DestroyNow(d.Key);
			all.RemoveAll(c => c.destroyed);
			coroutines.RemoveAll(c => c.done);
			if (QuitRequested && !quitSent)
			{
				quitSent = true;
				Send(AllObjects().Where(g => g.activeInHierarchy), "OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
			}
			Input.EndFrame();
		}

		public static void Reset()
		{
			foreach (var g in roots.ToList())
				DestroyNow(g);
			foreach (var c in all.ToList())
				if (c.go != null && !c.go.destroyed && c.go.rt.parentT == null)
					DestroyNow(c.go);
			roots.Clear();
			all.Clear();
			coroutines.Clear();
			invokes.Clear();
			doomed.Clear();
			lock (Pending)
				Pending.Clear();
			time = 0;
			frame = 0;
			QuitRequested = quitSent = false;
			PlayerPrefs.ResetCache();
			Input.Clear();
		}

		static bool IsEnabled(Component c) => !(c is Behaviour b) || b.en;
		static bool Live(Component c) => !c.destroyed && c.awoken && IsEnabled(c) && c.go.activeInHierarchy;
		static void TryStart(Component c)
		{
			if (!c.started && Live(c))
			{
				c.started = true;
				Call(c, M.Start);
			}
		}

		// Messages found by reflection (any access level, most derived first), cached per type.
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (!methods.TryGetValue(key, out var m))
			{
				for (var t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
				methods[key] = m;
			}
			return m;
		}

		enum M { Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy }
		static Dictionary<Type, MethodInfo[]> lifecycle = new Dictionary<Type, MethodInfo[]>();
		static void Call(Component c, M m)
		{
			if (c.msgs[(int)m] != null)
				Invoke(c, c.msgs[(int)m], null);
		}

		internal static void Invoke(object c, MethodInfo m, object[] args)
		{
			if (m == null)
				return;
			try
			{
				var r = m.Invoke(c, args);
				if (r is IEnumerator e && c is MonoBehaviour mb)
					StartRoutine(mb, e, null);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var g in targets.ToList())
			{
				if (!g.activeInHierarchy)
					continue;
				foreach (var c in g.components.ToList())
				{
					if (c.destroyed)
						continue;
					var t = c.GetType();
					var m = value != null ? FindMethod(t, name, 1) ?? FindMethod(t, name, 0) : FindMethod(t, name, 0) ?? FindMethod(t, name, 1);
					if (m == null)
						continue;
					received = true;
					var ps = m.GetParameters();
					if (ps.Length == 1 && value != null && !ps[0].ParameterType.IsInstanceOfType(value))
					{
						Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + ": wrong parameter type " + value.GetType().Name);
						continue;
					}
					Invoke(c, m, ps.Length == 1 ? new[] { value } : null);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Components and activation.
		internal static void Attach(GameObject g, Component c)
		{
			c.go = g;
			c.order = ++order;
			var t = c.GetType();
			if (!lifecycle.TryGetValue(t, out c.msgs))
				lifecycle[t] = c.msgs = Enum.GetNames(typeof(M)).Select(n => FindMethod(t, n, 0)).ToArray();
			g.components.Add(c);
			all.Add(c);
		}

		internal static Component AddComponent(GameObject g, Type type, int depth)
		{
			if (g.destroyed || type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogError("AddComponent failed: " + type);
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(type))
				return g.rt;
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && !t.IsAbstract && !g.Own(t).Any())
						AddComponent(g, t, depth);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(g, c);
			SceneFill.Fill(c, g, depth);
			if (g.activeInHierarchy)
				Wake(c);
			return c;
		}

		internal static Component AutoAdd(GameObject g, Type type)
		{
			if (g.destroyed || type.IsAbstract || type.IsInterface || type.Assembly != typeof(Engine).Assembly
				|| type.Namespace == null || !type.Namespace.StartsWith("UnityEngine") || !typeof(Component).IsAssignableFrom(type)
				|| typeof(Transform).IsAssignableFrom(type) || type == typeof(Component) || type == typeof(Behaviour) || type == typeof(MonoBehaviour))
				return null;
			return AddComponent(g, type, 0);
		}

		static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, M.Awake);
			}
			if (!c.destroyed && !c.onEnabled && IsEnabled(c) && c.go.activeInHierarchy)
			{
				c.onEnabled = true;
				Call(c, M.OnEnable);
			}
		}

		internal static void ActivationChanged(GameObject g, bool was)
		{
			bool now = g.activeInHierarchy;
			if (!was && now)
				Activate(g);
			else if (was && !now)
				Deactivate(g);
		}

		static void Activate(GameObject g)
		{
			foreach (var c in g.components.ToList())
				if (!c.destroyed && g.activeInHierarchy)
					Wake(c);
			foreach (var ch in g.rt.children.ToList())
				if (ch.go.active && g.activeInHierarchy)
					Activate(ch.go);
		}

		static void Deactivate(GameObject g)
		{
			foreach (var c in g.components.ToList())
			{
				if (c.onEnabled)
				{
					c.onEnabled = false;
					Call(c, M.OnDisable);
				}
				if (c is MonoBehaviour mb)
					StopRoutines(r => r.owner == mb);
			}
			foreach (var ch in g.rt.children.ToList())
				Deactivate(ch.go);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.go == null || b.destroyed)
				return;
			if (b.en && b.go.activeInHierarchy)
				Wake(b);
			else if (!b.en && b.onEnabled)
			{
				b.onEnabled = false;
				Call(b, M.OnDisable);
			}
		}

		// Destruction.
		internal static void QueueDestroy(Object obj, float t)
		{
			if (!(obj is null) && !obj.destroyed)
				doomed.Add(new KeyValuePair<Object, double>(obj, time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed)
				return;
			if (obj is GameObject g)
			{
				if (g.activeInHierarchy)
					Deactivate(g);
				DestroyTree(g);
				g.rt.Unlink();
			}
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted.");
			else if (obj is Component c)
			{
				if (c.onEnabled)
				{
					c.onEnabled = false;
					Call(c, M.OnDisable);
				}
				if (c.awoken)
					Call(c, M.OnDestroy);
				Kill(c);
				c.go?.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyTree(GameObject g)
		{
			foreach (var c in g.components.ToList())
				if (c.awoken && !c.destroyed)
					Call(c, M.OnDestroy);
			foreach (var ch in g.rt.children.ToList())
				if (!ch.go.destroyed)
					DestroyTree(ch.go);
			foreach (var c in g.components)
				Kill(c);
			g.destroyed = true;
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				StopRoutines(r => r.owner == mb);
				invokes.RemoveAll(i => i.owner == mb);
			}
		}

		// Coroutines.
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null)
				return null;
			if (owner.destroyed || owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, root = routine, method = method };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopRoutines(Func<Coroutine, bool> which)
		{
			foreach (var co in coroutines)
				if (!co.done && which(co))
					co.done = true;
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					Debug.LogException(ex);
					co.done = true;
					return;
				}
				if (co.done)
					return;
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
						co.done = true;
					continue;
				}
				var y = e.Current;
				if (y is IEnumerator ie && !(y is CustomYieldInstruction))
				{
					co.stack.Push(ie);
					continue;
				}
				co.wait = y;
				co.frame = frame;
				co.tick = tick;
				if (y is WaitForSeconds w)
					co.resumeAt = time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool eof)
		{
			var w = co.wait;
			if (w is WaitForEndOfFrame)
				return eof && co.tick < tick;
			if (eof || co.frame >= frame)
				return false;
			try
			{
				if (w is WaitForSeconds)
					return time >= co.resumeAt - Eps;
				if (w is Coroutine c)
					return c.done;
				if (w is CustomYieldInstruction y)
					return !y.keepWaiting;
				if (w is AsyncOperation a)
					return a.isDone;
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				co.done = true;
				return false;
			}
			return true;
		}

		static void RunRoutines(bool eof)
		{
			tick++;
			foreach (var co in coroutines.ToList())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy)
					co.done = true;
				else if (Ready(co, eof))
					Advance(co);
			}
		}

		// Queries.
		internal static IEnumerable<GameObject> AllObjects()
		{
			var l = new List<GameObject>();
			foreach (var r in roots.ToList())
				Walk(r, l);
			return l;
		}
		static void Walk(GameObject g, List<GameObject> l)
		{
			l.Add(g);
			foreach (var c in g.rt.children)
				Walk(c.go, l);
		}

		internal static IEnumerable<Object> Find(Type type, bool inactive)
		{
			if (type.IsAssignableFrom(typeof(GameObject)) && type != typeof(Object))
				return AllObjects().Where(g => inactive || g.activeInHierarchy).ToList();
			return all.Where(c => !c.destroyed && type.IsInstanceOfType(c) && (inactive || c.go.activeInHierarchy)).ToList();
		}

		internal static GameObject FindPath(string path)
		{
			bool rooted = path.StartsWith("/");
			var parts = path.Trim('/').Split('/');
			foreach (var g in AllObjects())
			{
				if (!g.activeInHierarchy || g.name != parts[parts.Length - 1])
					continue;
				var t = g.rt.parentT;
				int i = parts.Length - 2;
				for (; i >= 0 && t != null && t.go.name == parts[i]; i--)
					t = t.parentT;
				if (i < 0 && (!rooted || t == null))
					return g;
			}
			return null;
		}
	}
}
