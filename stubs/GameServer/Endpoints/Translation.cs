// Stand-in for the game server's translation export (TranslationController.Init): the texts of one locale from World/translations.json.
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
	[Endpoint("/export/translation-*")]
	static JObject Translation(Request r)
	{
		var texts = World("translations")[r.Key] as JObject;
		if (texts == null)
			return r.Fail("Error: no translation for locale '" + r.Key + "'");
		return r.Ok(new JObject { ["locale"] = r.Key, ["translations"] = texts });
	}
}
