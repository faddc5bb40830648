// Stand-in for UnityEngine's object model (Object, GameObject, Component, Behaviour): plain C#, run by Engine's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public class Object
	{
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override int GetHashCode() => id;
		public override bool Equals(object other) => other is null ? destroyed : ReferenceEquals(this, other);

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool da = Dead(a), db = Dead(b);
			return da || db ? da && db : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		internal Object Shallow()
		{
			var c = (Object)MemberwiseClone();
			c.id = ++nextId;
			return c;
		}

		public static Object Instantiate(Object original, Transform parent = null, bool worldPositionStays = false) => Cloner.Clone(original, parent, worldPositionStays, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent = null) => Cloner.Clone(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original, Transform parent = null, bool worldPositionStays = false) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)Cloner.Clone(original, parent, true, position, rotation);

		public static void Destroy(Object obj, float t = 0f) => Engine.QueueDestroy(obj, t);
		/// <summary>
		/// The allowDestroyingAssets argument is ignored here, while Unity refuses to destroy an
		/// asset unless it is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => Engine.DestroyNow(obj);
		/// <summary>
		/// Does nothing in this stub, while Unity marks the object so it survives the next scene
		/// load.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)Engine.Find(typeof(T), includeInactive).FirstOrDefault();
		public static Object FindObjectOfType(Type type) => Engine.Find(type, false).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Find(typeof(T), false).Cast<T>().ToArray();
		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Engine.Find(typeof(T), includeInactive).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type) => Engine.Find(type, false).ToArray();
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal RectTransform rt;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true)
		{
			foreach (var t in components)
				AddComponent(t);
		}
		internal GameObject(string name, bool register)
		{
			this.name = name;
			rt = new RectTransform();
			Engine.Attach(this, rt);
			if (register)
				Engine.roots.Add(this);
		}

		public Transform transform => rt;
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (rt.parentT == null || rt.parentT.go.activeInHierarchy);
		public bool CompareTag(string t) => tag == t;

		public void SetActive(bool value)
		{
			if (active == value || destroyed)
				return;
			bool was = activeInHierarchy;
			active = value;
			Engine.ActivationChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) => Engine.AddComponent(this, type, 0);

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (var c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			// With no live component of the type on the object, this stub returns whatever
			// Engine.AutoAdd gives, where Unity returns null.
			return Engine.AutoAdd(this, type);
		}
		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type);
		}
		public T[] GetComponents<T>() => Own(typeof(T)).Cast<T>().ToArray();
		public Component[] GetComponents(Type type) => Own(type).ToArray();

		internal IEnumerable<Component> Own(Type type) => components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToList();
		internal IEnumerable<Component> InChildren(Type type, bool inactive)
		{
			if (!inactive && !activeInHierarchy)
				yield break;
			foreach (var c in Own(type))
				yield return c;
			foreach (var ch in rt.children.ToList())
				foreach (var c in ch.go.InChildren(type, inactive))
					yield return c;
		}
		internal IEnumerable<Component> InParent(Type type, bool inactive)
		{
			for (Transform t = rt; t != null; t = t.parentT)
				if (inactive || t.go.activeInHierarchy)
					foreach (var c in t.go.Own(type))
						yield return c;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)InChildren(typeof(T), includeInactive).FirstOrDefault();
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => InChildren(type, includeInactive).ToArray();
		public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)InParent(typeof(T), includeInactive).FirstOrDefault();
		public Component GetComponentInParent(Type type, bool includeInactive = false) => InParent(type, includeInactive).FirstOrDefault();
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => InParent(typeof(T), includeInactive).Cast<T>().ToArray();

		const SendMessageOptions Req = SendMessageOptions.RequireReceiver;
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = Req) => Engine.Send(new[] { this }, methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => Engine.Send(new[] { this }, methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = Req) => Engine.Send(Subtree(), methodName, parameter, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => Engine.Send(Subtree(), methodName, null, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = Req) => Engine.Send(Ancestors(), methodName, value, options);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => Engine.Send(Ancestors(), methodName, null, options);

		internal List<GameObject> Subtree()
		{
			var l = new List<GameObject>();
			if (activeInHierarchy)
				Collect(l);
			return l;
		}
		void Collect(List<GameObject> l)
		{
			l.Add(this);
			foreach (var c in rt.children)
				if (c.go.active)
					c.go.Collect(l);
		}
		List<GameObject> Ancestors()
		{
			var l = new List<GameObject>();
			for (Transform t = rt; t != null; t = t.parentT)
				if (t.go.activeInHierarchy)
					l.Add(t.go);
			return l;
		}

		public static GameObject Find(string name) => Engine.FindPath(name);

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var g = new GameObject(type.ToString());
			// A Cylinder gets a MeshCollider here, while Unity's cylinder primitive carries a
			// CapsuleCollider; a renderer or collider type this assembly lacks is simply left off.
			string col = type == PrimitiveType.Sphere ? "SphereCollider" : type == PrimitiveType.Capsule ? "CapsuleCollider" : type == PrimitiveType.Cube ? "BoxCollider" : "MeshCollider";
			foreach (var n in new[] { "MeshFilter", "MeshRenderer", col })
			{
				var t = typeof(GameObject).Assembly.GetType("UnityEngine." + n);
				if (t != null)
					g.AddComponent(t);
			}
			return g;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started, onEnabled;
		internal int order;
		internal System.Reflection.MethodInfo[] msgs;

		public GameObject gameObject => go;
		public Transform transform => go?.rt;
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) => go.tag == t;

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public Component GetComponent(string type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public Component[] GetComponents(Type type) => go.GetComponents(type);
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type, bool includeInactive = false) => go.GetComponentInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
		public T GetComponentInParent<T>(bool includeInactive = false) => go.GetComponentInParent<T>(includeInactive);
		public Component GetComponentInParent(Type type, bool includeInactive = false) => go.GetComponentInParent(type, includeInactive);
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => go.GetComponentsInParent<T>(includeInactive);

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, options);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, parameter, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessageUpwards(methodName, value, options);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => go.SendMessageUpwards(methodName, options);
	}

	public class Behaviour : Component
	{
		internal bool en = true;

		public bool enabled
		{
			get { return en; }
			set
			{
				if (en == value)
					return;
				en = value;
				Engine.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled => en && go != null && go.activeInHierarchy;
	}
}
