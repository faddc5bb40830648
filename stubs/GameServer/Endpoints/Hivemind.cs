// Stand-in for the game server's hivemind, answered from World/hivemind.json: the layers and nodes of the matrix
// (/export/hivemind), the login to a node's browser with its user name and password (/hvmlogin: "target",
// "-username", "-password"), the external network of a node (/hvm/external: "target"), and the tracked events
// (/track/hivemind: "address", "stat"; a trade needs a "trade_id" the node holds).
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	static readonly List<JObject> tracked = new List<JObject>();

	static JObject HivemindNode(string address)
	{
		return World("hivemind")["nodes"][address ?? ""] as JObject;
	}

	[Endpoint("/export/hivemind")]
	static JObject ExportHivemind(Request r)
	{
		return r.Ok(new JObject { ["hivemind"] = World("hivemind")["hivemind"].DeepClone() });
	}

	[Endpoint("/hvmlogin")]
	static JObject HivemindLogin(Request r)
	{
		JObject node = HivemindNode(r.Arg("target"));
		if (node == null)
			return r.Fail("Host " + r.Arg("target") + " not found in the hivemind.");
		if ((string)node["username"] != r.Arg("-username") || (string)node["password"] != r.Arg("-password"))
			return r.Fail("Access denied: wrong user name or password.");
		JObject data = (JObject)node.DeepClone();
		data.Remove("username");
		data.Remove("password");
		return r.Ok(data);
	}

	[Endpoint("/hvm/external")]
	static JObject HivemindExternal(Request r)
	{
		JObject node = HivemindNode(r.Arg("target"));
		if (node == null)
			return r.Fail("No external network for " + r.Arg("target"));
		return r.Ok(new JObject { ["network"] = node["network"].DeepClone() });
	}

	[Endpoint("/track/hivemind")]
	static JObject TrackHivemind(Request r)
	{
		JObject node = HivemindNode(r.Arg("address"));
		if (node == null)
			return r.Fail("Unknown hivemind address " + r.Arg("address"));
		if (r.Arg("stat") == "item-trade")
		{
			bool held = false;
			foreach (JToken i in node["inventory"])
				held |= (string)i["trade_id"] == r.Arg("trade_id");
			if (!held)
				return r.Fail("Trade " + r.Arg("trade_id") + " is not offered here.");
		}
		lock (tracked)
			tracked.Add((JObject)r.Args.DeepClone());
		return r.Ok(new JObject { ["message"] = "Tracked " + r.Arg("stat") + " on " + r.Arg("address") });
	}
}
