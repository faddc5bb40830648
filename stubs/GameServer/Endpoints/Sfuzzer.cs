// Stand-in for the game server's sfuzzer (DnsVhostMapping, OS.Access): the virtual hosts of a root domain from World/vhosts.json
// that a scan of -t seconds finds (each at its time in seconds, a multiple of 0.5); with -i only the internal ones.
using System.Globalization;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	[Endpoint("/sfuzzer")]
	static JObject Sfuzzer(Request r)
	{
		string target = (r.Arg("target") ?? "").Trim().ToLowerInvariant();
		if (target == "")
			return r.Fail("Error: missing target");
		if (!int.TryParse(r.Arg("-t"), out int limit) || limit == 0)
			return r.Fail("Error: invalid time limit");
		if (!(World("vhosts")[target] is JObject hosts))
			return r.Fail("Error: no virtual host found on " + target);
		bool internalOnly = r.Arg("-i") != null;
		var found = new JObject();
		foreach (var h in hosts)
		{
			float time = (float)h.Value["time"];
			if (time <= limit && (!internalOnly || (bool)h.Value["internal"]))
				found[h.Key] = time.ToString(CultureInfo.InvariantCulture);
		}
		return r.Ok(new JObject { ["subdomains"] = found });
	}
}
