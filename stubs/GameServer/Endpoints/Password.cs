// Stand-in for the game server's password-attack target data (PasswordAttack.AutoInit): what World/passwords.json
// knows of the user "username" on the server path "target", with the password the attack reveals.
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	[Endpoint("/password")]
	static JObject Password(Request r)
	{
		string target = r.Arg("target") ?? "";
		string user = (r.Arg("username") ?? "").ToLowerInvariant();
		if (!(World("passwords")[target + "|" + user] is JObject profile))
			return r.Fail("Error: no account " + user + " on " + target);
		return r.Ok((JObject)profile.DeepClone());
	}
}
