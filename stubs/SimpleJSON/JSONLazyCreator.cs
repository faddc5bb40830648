// Stand-in for SimpleJSON's lazy creator: what a missing key or index reads as; equal to null until something is written into it.
using System.Text;

namespace SimpleJSON
{
	internal class JSONLazyCreator : JSONNode
	{
		private JSONNode parent;
		private string key;
		// The node this one became on its first write; later reads and writes go to it.
		internal JSONNode made;

		// key null: an array slot of parent. parent null: nowhere to attach (read from a value node).
		internal JSONLazyCreator(JSONNode parent, string key)
		{
			this.parent = parent;
			this.key = key;
		}

		internal JSONNode Make(JSONNode n)
		{
			made = n;
			if (parent is not null)
			{
				if (key == null)
					parent.Add(n);
				else
					parent.Add(key, n);
			}
			return n;
		}

		public override JSONNode this[string k]
		{
			get { return made is not null ? made[k] : new JSONLazyCreator(this, k); }
			set { (made ?? Make(new JSONClass()))[k] = value; }
		}

		public override JSONNode this[int index]
		{
			get { return made is not null ? made[index] : new JSONLazyCreator(this, null); }
			set { (made ?? Make(new JSONArray()))[index] = value; }
		}

		public override string Value { get { return made is not null ? made.Value : ""; } }
		public override int Count { get { return made is not null ? made.Count : 0; } }
		internal override bool IsNullLike { get { return made is null || made.IsNullLike; } }
		public override JSONArray AsArray { get { return made is not null ? made.AsArray : new JSONArray { pending = this }; } }
		public override JSONClass AsObject { get { return made is not null ? made.AsObject : new JSONClass { pending = this }; } }

		public override void Add(JSONNode item)
		{
			(made ?? Make(new JSONArray())).Add(item);
		}

		public override void Add(string k, JSONNode item)
		{
			(made ?? Make(new JSONClass())).Add(k, item);
		}

		public override JSONNode Remove(string k)
		{
			return made?.Remove(k);
		}

		public override JSONNode Remove(int index)
		{
			return made?.Remove(index);
		}

		public override JSONNode Remove(JSONNode node)
		{
			return made?.Remove(node);
		}

		internal override void SetValue(string text, JSONKind kind)
		{
			if (made is not null)
				made.SetValue(text, kind);
			else
				Make(new JSONData(text, kind));
		}

		public override bool Equals(object obj)
		{
			return made is not null ? made.Equals(obj) : base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return made is not null ? made.GetHashCode() : 0;
		}

		public override string ToString()
		{
			return made is not null ? made.ToString() : "";
		}

		internal override void Write(StringBuilder sb)
		{
			if (made is not null)
				made.Write(sb);
			else
				sb.Append("null");
		}
	}
}
