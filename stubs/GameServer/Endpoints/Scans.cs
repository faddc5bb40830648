// Stand-in for the game server's scans, answered from World/scans.json keyed by the network the request goes out
// through ("-proxy"): nmap and netscan list its WMI entries, portscan and dig the ports behind one of its paths
// ("target"), render its map image, fingerprint the technology and ports of a host ("target").
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	static JObject Network(Request r)
	{
		return World("scans")[r.Arg("-proxy") ?? "localhost"] as JObject;
	}

	[Endpoint("/nmap")]
	static JObject Nmap(Request r)
	{
		JObject net = Network(r);
		if (net == null)
			return r.Fail("no host answers on " + (r.Arg("-proxy") ?? "localhost") + ". Connect through a VPN first.");
		return r.Ok(new JObject { ["root"] = net["root"], ["wmi"] = net["wmi"].DeepClone() });
	}

	[Endpoint("/netscan")]
	static JObject Netscan(Request r)
	{
		return Nmap(r);
	}

	[Endpoint("/portscan")]
	static JObject Portscan(Request r)
	{
		JObject net = Network(r);
		string target = r.Arg("target") ?? "";
		if (net == null || !(net["ports"][target] is JArray ports))
			return r.Fail("no open port found on " + target);
		return r.Ok(new JObject { ["root"] = net["root"], ["ports"] = ports.DeepClone() });
	}

	[Endpoint("/dig")]
	static JObject Dig(Request r)
	{
		return Portscan(r);
	}

	[Endpoint("/render")]
	static JObject Render(Request r)
	{
		JObject net = Network(r);
		if (net == null)
			return r.Fail("nothing to render on " + (r.Arg("-proxy") ?? "localhost"));
		return r.Ok(new JObject { ["nmap"] = net["render"] });
	}

	[Endpoint("/fingerprint")]
	static JObject Fingerprint(Request r)
	{
		string target = r.Arg("target") ?? "";
		if (!(World("scans")["hosts"][target] is JObject host))
			return r.Fail("Host " + target + " did not answer the fingerprint.");
		return r.Ok((JObject)host.DeepClone());
	}
}
