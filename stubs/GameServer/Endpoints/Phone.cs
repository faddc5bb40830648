// Stand-in for the game server's phone backdoor (PhoneRemote.StartIntrusion): the data of the phone at the MAC address "mac"
// from World/phones.json; a "vendor" given must be the phone's.
using System;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	[Endpoint("/phone")]
	static JObject Phone(Request r)
	{
		string mac = (r.Arg("mac") ?? "").Trim().ToUpperInvariant().Replace('-', ':');
		if (mac == "")
			return r.Fail("Error: missing MAC address");
		if (!(World("phones")[mac] is JObject phone))
			return r.Fail("Error: no device answers at " + mac);
		string vendor = (r.Arg("vendor") ?? "").Trim();
		if (vendor != "" && !string.Equals(vendor, (string)phone["vendor"], StringComparison.OrdinalIgnoreCase))
			return r.Fail("Error: " + vendor + " backdoor rejected by " + mac);
		return r.Ok((JObject)phone.DeepClone());
	}
}
