using System.Collections.Generic;

/// <summary>
/// A command line split into its command, arguments and switches. "nmap a b -t 10 -s x y" gives
/// command "nmap", arguments [a, b], switches t: [10] and s: [x, y]. A lone "-" opens the switch
/// with the empty name, so "help - nmap" stores "nmap" under "". Numbers such as "-1" are values.
/// </summary>
public class TerminalCommandRequest
{
	public string command = string.Empty;
	public List<string> arguments = new List<string>();
	public Dictionary<string, List<string>> switches = new Dictionary<string, List<string>>();
	public string fullString = string.Empty;

	public TerminalCommandRequest(string commandLine)
	{
		fullString = (commandLine ?? string.Empty).Trim();
		string[] tokens = fullString.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
		List<string> values = null;
		float number;

		for (int i = 0; i < tokens.Length; i++)
		{
			string t = tokens[i];
			if (i == 0)
			{
				command = t.ToLower();
			}
			else if (t.StartsWith("-") && !float.TryParse(t, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number))
			{
				string name = t.TrimStart('-');
				if (!switches.TryGetValue(name, out values))
				{
					values = new List<string>();
					switches.Add(name, values);
				}
			}
			else if (values != null)
			{
				values.Add(t);
			}
			else
			{
				arguments.Add(t);
			}
		}
	}
}
