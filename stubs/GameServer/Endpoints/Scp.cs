// Stand-in for the game server's SCP logins (/scp: "target" server, "-u" user, then "-p" password or "-ssh" key
// title), answered from World/scp.json: the server's file system, whose spreadsheet the browser loads from the bucket.
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	[Endpoint("/scp")]
	static JObject Scp(Request r)
	{
		if (!(World("scp")[r.Arg("target") ?? ""] is JObject server))
			return r.Fail("ssh: connect to host " + r.Arg("target") + ": no route to host");
		if (!(server["accounts"][r.Arg("-u") ?? ""] is JObject account))
			return r.Fail("Permission denied (publickey,password).");
		bool byKey = r.Arg("-ssh") != null && ((JArray)account["keys"]).ToObject<string[]>().Contains(r.Arg("-ssh"));
		bool byPassword = r.Arg("-p") != null && (string)account["password"] == r.Arg("-p");
		if (!byKey && !byPassword)
			return r.Fail("Permission denied (publickey,password).");
		return r.Ok(new JObject { ["filesystem"] = server["filesystem"].DeepClone() });
	}
}
