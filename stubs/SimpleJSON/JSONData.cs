// Stand-in for SimpleJSON's JSONData: a string, number, bool or null value, kept as its text.
using System.Text;

namespace SimpleJSON
{
	public class JSONData : JSONNode
	{
		private string data;
		private JSONKind kind;

		internal JSONData(string text, JSONKind kind)
		{
			SetValue(text, kind);
		}

		public override string Value { get { return kind == JSONKind.Null ? "null" : data; } }
		internal override bool IsNullLike { get { return kind == JSONKind.Null; } }

		internal override void SetValue(string text, JSONKind kind)
		{
			data = text ?? "";
			this.kind = text == null ? JSONKind.Null : kind;
		}

		internal override void Write(StringBuilder sb)
		{
			if (kind == JSONKind.String)
				Quote(sb, data);
			else
				sb.Append(Value);
		}
	}
}
