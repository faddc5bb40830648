// Stand-in for SimpleJSON's JSON.Parse: a full JSON reader (objects, arrays, escaped strings, numbers kept as text, true/false/null).
using System;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public static class JSON
	{
		// Null or blank text gives null; malformed text throws a FormatException.
		public static JSONNode Parse(string text)
		{
			// SimpleJSON's own Parse reads the text's length and so throws on null. Here null text
			// gives null.
			if (text == null)
				return null;
			Reader r = new Reader(text);
			r.Skip();
			if (r.pos >= text.Length)
				return null;
			JSONNode n = r.Read();
			r.Skip();
			if (r.pos < text.Length)
				throw r.Error("unexpected text after the value");
			return n;
		}

		private class Reader
		{
			private string s;
			internal int pos;

			internal Reader(string text)
			{
				s = text;
			}

			internal Exception Error(string what)
			{
				return new FormatException("JSON Parse: " + what + " at position " + pos);
			}

			internal void Skip()
			{
				while (pos < s.Length && (char.IsWhiteSpace(s[pos]) || s[pos] == '\uFEFF'))
					pos++;
			}

			private char Next()
			{
				Skip();
				if (pos >= s.Length)
					throw Error("unexpected end");
				return s[pos];
			}

			private void Expect(char c)
			{
				if (Next() != c)
					throw Error("'" + c + "' expected");
				pos++;
			}

			internal JSONNode Read()
			{
				char c = Next();
				if (c == '{')
				{
					JSONClass obj = new JSONClass();
					pos++;
					if (Next() == '}')
					{
						pos++;
						return obj;
					}
					while (true)
					{
						if (Next() != '"')
							throw Error("key expected");
						string key = ReadString();
						Expect(':');
						obj.Add(key, Read());
						c = Next();
						pos++;
						if (c == '}')
							return obj;
						if (c != ',')
							throw Error("',' or '}' expected");
					}
				}
				if (c == '[')
				{
					JSONArray arr = new JSONArray();
					pos++;
					if (Next() == ']')
					{
						pos++;
						return arr;
					}
					while (true)
					{
						arr.Add(Read());
						c = Next();
						pos++;
						if (c == ']')
							return arr;
						if (c != ',')
							throw Error("',' or ']' expected");
					}
				}
				if (c == '"')
					return new JSONData(ReadString(), JSONKind.String);
				if (c == '-' || (c >= '0' && c <= '9'))
					return ReadNumber();
				if (Word("true"))
					return new JSONData("true", JSONKind.Bool);
				if (Word("false"))
					return new JSONData("false", JSONKind.Bool);
				if (Word("null"))
					return new JSONData(null, JSONKind.Null);
				throw Error("value expected");
			}

			private bool Word(string w)
			{
				if (string.CompareOrdinal(s, pos, w, 0, w.Length) != 0)
					return false;
				pos += w.Length;
				return true;
			}

			private JSONNode ReadNumber()
			{
				int start = pos;
				while (pos < s.Length && "+-.eE0123456789".IndexOf(s[pos]) >= 0)
					pos++;
				string text = s.Substring(start, pos - start);
				double d;
				if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				{
					pos = start;
					throw Error("bad number '" + text + "'");
				}
				return new JSONData(text, JSONKind.Number);
			}

			private string ReadString()
			{
				StringBuilder sb = new StringBuilder();
				pos++;
				while (pos < s.Length)
				{
					char c = s[pos++];
					if (c == '"')
						return sb.ToString();
					if (c != '\\')
					{
						sb.Append(c);
						continue;
					}
					if (pos >= s.Length)
						break;
					c = s[pos++];
					switch (c)
					{
						case 'n': sb.Append('\n'); break;
						case 't': sb.Append('\t'); break;
						case 'r': sb.Append('\r'); break;
						case 'b': sb.Append('\b'); break;
						case 'f': sb.Append('\f'); break;
						case 'u':
							int code;
							if (pos + 4 > s.Length || !int.TryParse(s.AsSpan(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out code))
								throw Error("bad \\u escape");
							sb.Append((char)code);
							pos += 4;
							break;
						default: sb.Append(c); break;
					}
				}
				throw Error("unterminated string");
			}
		}
	}
}
