// Stand-in for SimpleJSON's JSONArray: an ordered list of nodes, enumerable as JSONNode.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
	public class JSONArray : JSONNode
	{
		private List<JSONNode> list = new List<JSONNode>();

		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < list.Count ? list[index] : new JSONLazyCreator(this, null); }
			set
			{
				if (index >= 0 && index < list.Count)
				{
					Attach();
					list[index] = Stored(value);
				}
				else
					Add(value);
			}
		}

		public override JSONNode this[string key] { set { Add(value); } }
		public override int Count { get { return list.Count; } }
		public override JSONArray AsArray { get { return this; } }

		public override void Add(JSONNode item)
		{
			Attach();
			list.Add(Stored(item));
		}

		public override void Add(string key, JSONNode item)
		{
			Add(item);
		}

		public override JSONNode Remove(int index)
		{
			if (index < 0 || index >= list.Count)
				return null;
			JSONNode n = list[index];
			list.RemoveAt(index);
			return n;
		}

		public override JSONNode Remove(JSONNode node)
		{
			return Remove(list.FindIndex(x => ReferenceEquals(x, node)));
		}

		public List<JSONNode>.Enumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}

		internal override void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < list.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				list[i].Write(sb);
			}
			sb.Append(']');
		}
	}
}
