// Stand-in for SimpleJSON's JSONClass (a JSON object): keys in insertion order, enumerable as KeyValuePair<string, JSONNode>.
using System;
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONClass : JSONNode
	{
		private OrderedDictionary<string, JSONNode> dict = new OrderedDictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get
			{
				JSONNode n;
				return key != null && dict.TryGetValue(key, out n) ? n : new JSONLazyCreator(this, key ?? "");
			}
			set { Add(key, value); }
		}

		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < dict.Count ? dict.GetAt(index).Value : base[index]; }
		}

		public override int Count { get { return dict.Count; } }
		public override JSONClass AsObject { get { return this; } }

		public override void Add(JSONNode item)
		{
			Add(Guid.NewGuid().ToString(), item);
		}

		public override void Add(string key, JSONNode item)
		{
			Attach();
			// A null key is stored under the empty string here, whereas SimpleJSON gives a null or
			// empty key a fresh GUID key.
			dict[key ?? ""] = Stored(item);
		}

		public override JSONNode Remove(string key)
		{
			JSONNode n;
			return key != null && dict.Remove(key, out n) ? n : null;
		}

		public override JSONNode Remove(int index)
		{
			if (index < 0 || index >= dict.Count)
				return null;
			JSONNode n = dict.GetAt(index).Value;
			dict.RemoveAt(index);
			return n;
		}

		public override JSONNode Remove(JSONNode node)
		{
			foreach (KeyValuePair<string, JSONNode> p in dict)
			{
				if (ReferenceEquals(p.Value, node))
					return Remove(p.Key);
			}
			return null;
		}

		public OrderedDictionary<string, JSONNode>.Enumerator GetEnumerator()
		{
			return dict.GetEnumerator();
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, JSONNode> p in dict)
			{
				if (!first)
					sb.Append(',');
				first = false;
				Quote(sb, p.Key);
				sb.Append(':');
				p.Value.Write(sb);
			}
			sb.Append('}');
		}
	}
}
