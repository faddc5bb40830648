// Stand-in for SimpleJSON's JSONNode: the common node type (indexers, Value, As* casts, null-like equality, conversions).
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;

namespace SimpleJSON
{
	internal enum JSONKind { String, Number, Bool, Null }

	public abstract class JSONNode
	{
		internal static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
		// A container handed out by a missing key's AsArray/AsObject: it attaches there on its first write.
		internal JSONLazyCreator pending;
		// A container handed out by AsArray/AsObject of a node of another type: empty and equal to null.
		internal bool nullish;

		public virtual JSONNode this[string key] { get { return new JSONLazyCreator(null, key); } set { } }
		public virtual JSONNode this[int index] { get { return new JSONLazyCreator(null, null); } set { } }
		public virtual string Value { get { return ""; } set { SetValue(value, value == null ? JSONKind.Null : JSONKind.String); } }
		public virtual int Count { get { return 0; } }
		public virtual void Add(JSONNode item) { }
		public virtual void Add(string key, JSONNode item) { }
		public virtual JSONNode Remove(string key) { return null; }
		public virtual JSONNode Remove(int index) { return null; }
		public virtual JSONNode Remove(JSONNode node) { return null; }
		/// <summary>
		/// SimpleJSON's AsArray and AsObject return null for a node of another type. Here they
		/// return an empty container that equals null, so a foreach over it runs zero times instead
		/// of throwing.
		/// </summary>
		public virtual JSONArray AsArray { get { return new JSONArray { nullish = true }; } }
		public virtual JSONClass AsObject { get { return new JSONClass { nullish = true }; } }
		internal virtual bool IsNullLike { get { return nullish; } }
		internal virtual void SetValue(string text, JSONKind kind) { }
		internal abstract void Write(StringBuilder sb);

		public int AsInt
		{
			get
			{
				int i;
				double d;
				if (int.TryParse(Value, NumberStyles.Integer, Inv, out i))
					return i;
				return double.TryParse(Value, NumberStyles.Float, Inv, out d) ? (int)d : 0;
			}
			set { SetValue(value.ToString(Inv), JSONKind.Number); }
		}

		public float AsFloat
		{
			get
			{
				float f;
				return float.TryParse(Value, NumberStyles.Float, Inv, out f) ? f : 0f;
			}
			set { SetValue(value.ToString("R", Inv), JSONKind.Number); }
		}

		public bool AsBool
		{
			get
			{
				bool b;
				double d;
				if (IsNullLike)
					return false;
				if (bool.TryParse(Value, out b))
					return b;
				// Numeric text is read by its value here, so "0" gives false and "2" gives true.
				// SimpleJSON treats any non-empty text other than true or false as true.
				if (double.TryParse(Value, NumberStyles.Float, Inv, out d))
					return d != 0;
				return !string.IsNullOrEmpty(Value);
			}
			set { SetValue(value ? "true" : "false", JSONKind.Bool); }
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		// Missing keys, JSON null and the empty stand-ins from AsArray/AsObject equal null; values compare by text.
		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
				return true;
			JSONNode n = obj as JSONNode;
			if (obj == null || (n is not null && n.IsNullLike))
				return IsNullLike;
			if (IsNullLike || !(this is JSONData))
				return false;
			// SimpleJSON's Equals compares by reference. Only here does a value node equal a
			// string, or another node, with the same text.
			if (obj is string s)
				return Value == s;
			return n is JSONData && n.Value == Value;
		}

		public override int GetHashCode()
		{
			if (IsNullLike)
				return 0;
			return this is JSONData ? Value.GetHashCode() : RuntimeHelpers.GetHashCode(this);
		}

		public static bool operator ==(JSONNode a, object b)
		{
			if (a is null)
				return b == null || (b is JSONNode n && n.IsNullLike);
			return a.Equals(b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public static implicit operator string(JSONNode d)
		{
			return d is null || d.IsNullLike ? null : d.Value;
		}

		public static implicit operator JSONNode(string s)
		{
			return new JSONData(s, s == null ? JSONKind.Null : JSONKind.String);
		}

		public static implicit operator JSONNode(int i)
		{
			return new JSONData(i.ToString(Inv), JSONKind.Number);
		}

		public static implicit operator JSONNode(float f)
		{
			return new JSONData(f.ToString("R", Inv), JSONKind.Number);
		}

		public static implicit operator JSONNode(double d)
		{
			return new JSONData(d.ToString("R", Inv), JSONKind.Number);
		}

		public static implicit operator JSONNode(bool b)
		{
			return new JSONData(b ? "true" : "false", JSONKind.Bool);
		}

		// What a container keeps for an assigned node: a missing key stands for what was made of it, else JSON null.
		internal static JSONNode Stored(JSONNode v)
		{
			if (v is JSONLazyCreator l)
				v = l.made;
			return v ?? new JSONData(null, JSONKind.Null);
		}

		// Called by a container before each write.
		internal void Attach()
		{
			nullish = false;
			if (pending is not null)
			{
				JSONLazyCreator p = pending;
				pending = null;
				p.Make(this);
			}
		}

		internal static void Quote(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
