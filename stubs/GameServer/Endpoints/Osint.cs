// Stand-in for the game server's open-source scan (/osintscan: "target", the engines "-s[i]"): for each engine asked,
// the domains World/osint.json says it indexes for the target, and "distinc", each domain found once.
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	[Endpoint("/osintscan")]
	static JObject Osintscan(Request r)
	{
		string target = r.Arg("target") ?? "";
		if (!(World("osint")[target] is JObject indexed))
			return r.Fail("No source indexes " + target);
		var data = new JObject();
		var distinct = new JObject();
		foreach (JToken engine in r.Args["-s"] as JArray ?? new JArray())
		{
			var found = new JObject();
			foreach (JToken domain in indexed[(string)engine] as JArray ?? new JArray())
			{
				found[(string)domain] = "indexed";
				distinct[(string)domain] = (string)engine;
			}
			data[(string)engine] = found;
		}
		data["distinc"] = distinct;
		return r.Ok(data);
	}
}
