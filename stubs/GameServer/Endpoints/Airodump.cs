// Stand-in for the game server's wifi capture (AirCrack's airodump): the stations World/stations.json lists for the
// network the request goes out through ("-proxy").
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	[Endpoint("/airodump")]
	static JObject Airodump(Request r)
	{
		string proxy = r.Arg("-proxy") ?? "localhost";
		if (!(World("stations")[proxy] is JArray stations))
			return r.Fail("Error: no wifi capture on " + proxy + ". Connect to a network first.");
		return r.Ok(new JObject { ["stations"] = stations.DeepClone() });
	}
}
