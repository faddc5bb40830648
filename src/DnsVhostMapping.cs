/*
 * Registers two terminal commands, sfuzzer and osintscan, that check their arguments locally, send
 * them to an API endpoint and, on success, replay the returned data as a timed scan. Each command
 * parses the request, builds a parameter dictionary, marks the terminal busy and calls
 * APIController. The success callback then starts a coroutine stored in terminal.process. That
 * coroutine animates progress and prints a result table. It adds each found domain as a dictionary
 * target and an AR target, and prints a translated report. It then ends with StopProcessing,
 * OnProcessComplete and RegisterSuccessfulCommand on the echoed params.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public sealed class DnsVhostMapping : AppTerminal
{
	/// <summary>
	/// Reused on every sfuzzer tick; its 0.5 s matches the 0.5 added to cpt on each tick.
	/// </summary>
	private WaitForSeconds sfuzzerWait = new WaitForSeconds(0.5f);

	private WaitForSeconds osintscanWait = new WaitForSeconds(1f);

	public override void Start()
	{
		terminal.RegisterCommand("sfuzzer", new TerminalCommand(new TerminalCommandExec(Sfuzzer), new TerminalCommandHelp(SfuzzerHelp)));
		terminal.RegisterCommand("osintscan", new TerminalCommand(new TerminalCommandExec(Osintscan), new TerminalCommandHelp(OsintscanHelp)));
		base.Start();
	}

	/// <summary>
	/// The target must be a single valid host name with at most two dot-separated labels and no
	/// "www" anywhere. For example, "example.ca" passes, while "a.b.ca" and "mywwwsite.ca" are
	/// rejected. -t must be exactly one nonzero integer, and negative values pass this check.
	/// </summary>
	public void Sfuzzer(TerminalCommandRequest request)
	{
		if (request.arguments.Count != 1 || !IsValidHostName(request.arguments[0]))
		{
			ReportInvalidParameter("[target]", "sfuzzer newsstreamlive.ca -t 10");
			return;
		}
		List<string> list = new List<string>(request.arguments[0].Split(new char[]
		{
			'.'
		}));
		if (request.arguments[0].Contains("www") || list.Count > 2)
		{
			ReportInvalidParameter("Error: Invalid target, sfuzzer is not currently supported on subdomains, only on root domain names", "sfuzzer newsstreamlive.ca -t 10");
			return;
		}
		int num = 3;
		List<string> list2;
		if (!request.switches.TryGetValue("t", out list2) || list2.Count != 1 || !int.TryParse(list2[0], out num) || num == 0)
		{
			ReportInvalidParameter("-t [limit]", "sfuzzer newsstreamlive.ca -t 10");
			return;
		}
		bool flag = false;
		// Only the presence of -i matters; any values given with it are ignored.
		if (request.switches.TryGetValue("i", out list2))
		{
			flag = true;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("target", request.arguments[0]);
		dictionary.Add("-t", num.ToString());
		if (flag)
		{
			dictionary.Add("-i", "true");
		}
		// The terminal is marked busy before the request, and StopProcessing clears this on both
		// the failure and the completion paths.
		terminal.processCompleted = false;
		APIController.GetInstance().Request("/sfuzzer", dictionary, new APISuccessCallback(WaitForSfuzzer), new APIErrorCallback(OnAPIError));
		CaseFile.GetInstance().RegisterActivity("dnsvhostmapping");
	}

	private void WaitForSfuzzer(JSONNode data)
	{
		terminal.InsertLog("Processing...");
		if (data["success"].AsBool)
		{
			terminal.process = StartCoroutine(SfuzzerProcess(data));
			// When the response has a subdomains object, the scanned target itself is also saved
			// as a dictionary target.
			if (data["data"]["subdomains"].AsObject != null)
			{
				PlayerController.GetInstance().AddDictionaryTarget(data["params"]["target"]);
				PlayerController.GetInstance().Save();
			}
		}
		else
		{
			terminal.InsertLog(data["data"]["message"].Value);
			terminal.StopProcessing();
		}
	}

	/// <summary>
	/// cpt rises by 0.5 on each 0.5 s tick until it reaches -t. Each subdomain's value is a time in
	/// seconds, and its row is printed on the tick where cpt equals that time exactly. With -t 10
	/// there are 20 ticks, so "2.5" appears on tick 5, while "2.3" never matches.
	/// </summary>
	private IEnumerator SfuzzerProcess(JSONNode data)
	{
		bool isTutorial = false;
		terminal.loader = terminal.InsertLog(string.Empty);
		float cpt = 0f;
		int results = 0;
		int time = data["params"]["-t"].AsInt;
		InsertSeparator();
		List<string> cells = new List<string>();
		cells.Add("Domain");
		cells.Add("Status");
		InsertTableRow(cells);
		float speed = 0.5f;
		while ((float)time > cpt)
		{
			yield return sfuzzerWait;
			cpt += speed;
			// The countdown rounds up; at cpt 0.5 with -t 10 it shows ceil(9.5) = 10 seconds.
			var ts = TimeSpan.FromSeconds((double)Mathf.Ceil((float)time - cpt));
			terminal.loader.GetComponent<UnityEngine.UI.Text>().text = "\n" + GetRandomSeed(10) + "." + data["params"]["target"].Value + " [" + ts.ToString() + "]";
			if (data["data"]["subdomains"].AsObject != null)
			{
				foreach (var pair in data["data"]["subdomains"].AsObject)
				{
					if (cpt == float.Parse(pair.Value, System.Globalization.CultureInfo.InvariantCulture))
					{
						cells[0] = pair.Key;
						cells[1] = "[found]";
						InsertTableRow(cells, true);
						results++;
						PlayerController.GetInstance().AddDictionaryTarget(pair.Key);
						ARController.GetInstance().RegisterTargetFound(pair.Key);
					}
				}
			}
			terminal.ReplaceLoader();
		}
		if (results > 0)
		{
			PlayerController.GetInstance().Save();
		}
		Destroy(terminal.loader);
		terminal.loader = null;
		InsertSeparator();
		string report = TranslationController.GetInstance().GetTranslation("sfuzzer_report");
		report = report.Replace("%result%", results.ToString());
		// The plural suffix is dropped only when exactly one result was found.
		report = report.Replace("%s%", ((results != 1) ? "s" : string.Empty));
		terminal.InsertLog("\n" + report);
		terminal.NewLine();
		terminal.StopProcessing();
		window.OnProcessComplete();
		MissionCenter.GetInstance().RegisterSuccessfulCommand(data["params"]);
		if (isTutorial)
		{
			TutorialController.GetInstance().PlayTutorial(2);
		}
		yield break;
	}

	public void SfuzzerHelp()
	{
		terminal.InsertLog("sfuzzer: Dictionary attack on common vhost name and possible variations.\n");
		terminal.InsertLog("Parameters:");
		terminal.InsertLog("> [target] : server IP or root level domain name");
		terminal.InsertLog("> -t [limit] : set a time limit (seconds) for the scan\n");
		terminal.InsertLog("Optional:");
		terminal.InsertLog("> -i [internal] : if set, sfuzzer will only return internal network results");
	}

	/// <summary>
	/// Each -s value is checked for the four supported names by substring. Every name it contains
	/// adds that name plus ".com", so one value can add two sources. A value matching none reports
	/// an error but does not stop parsing, and the command aborts only if no source matched at all.
	/// </summary>
	public void Osintscan(TerminalCommandRequest request)
	{
		if (request.arguments.Count != 1 || !IsValidHostName(request.arguments[0]))
		{
			ReportInvalidParameter("[target]", "osintscan newsstreamlive.ca -s google.com -d 500");
			return;
		}
		List<string> list;
		List<string> list2 = new List<string>();
		List<string> list3 = new List<string>();
		list3.Add("google");
		list3.Add("bing");
		list3.Add("yahoo");
		list3.Add("tbw");
		if (request.switches.TryGetValue("s", out list) && list.Count > 0)
		{
			foreach (string text in list)
			{
				bool flag = false;
				foreach (string text2 in list3)
				{
					if (text.Contains(text2))
					{
						list2.Add(text2 + ".com");
						flag = true;
					}
				}
				if (!flag)
				{
					ReportError(TranslationController.GetInstance().GetTranslation("error") + " The source " + text + " is not supported", "osintscan newsstreamlive.ca -s google.com -d 500", true);
				}
			}
		}
		else
		{
			ReportInvalidParameter("-s [sources]", "osintscan newsstreamlive.ca -s google.com -d 500");
			return;
		}
		if (list2.Count < 1)
		{
			ReportInvalidParameter("-s [sources] No valid source found", "osintscan newsstreamlive.ca -s google.com -d 500");
			return;
		}
		int num = 300;
		if (!request.switches.TryGetValue("d", out list) || list.Count != 1 || !int.TryParse(list[0], out num) || num == 0)
		{
			ReportInvalidParameter("-d [limit]", "osintscan newsstreamlive.ca -s google.com -d 500");
			return;
		}
		int num2 = -1;
		if (request.switches.TryGetValue("t", out list))
		{
			// An invalid -t is reported as a warning and reset to -1, and the command goes on.
			if (list.Count != 1 || !int.TryParse(list[0], out num2) || num2 == 0)
			{
				ReportInvalidParameter("-t [limit] Default value is set", "osintscan newsstreamlive.ca -s google.com -d 500", true);
				num2 = -1;
			}
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		dictionary.Add("target", request.arguments[0]);
		int num3 = 0;
		foreach (string text3 in list2)
		{
			// Sources are sent under indexed keys: "-s[0]", "-s[1]" and so on.
			dictionary.Add("-s[" + num3 + "]", text3);
			num3++;
		}
		dictionary.Add("-d", num.ToString());
		// -1 is sent when there is no limit; OsintscanProcess applies the limit only when t > 0.
		dictionary.Add("-t", num2.ToString());
		terminal.processCompleted = false;
		APIController.GetInstance().Request("/osintscan", dictionary, new APISuccessCallback(WaitForOsintscan), new APIErrorCallback(OnAPIError));
		CaseFile.GetInstance().RegisterActivity("dnsvhostmapping");
	}

	private void WaitForOsintscan(JSONNode data)
	{
		if (data["success"].AsBool)
		{
			terminal.process = StartCoroutine(OsintscanProcess(data));
			if (data["data"]["distinc"].AsObject != null)
			{
				PlayerController.GetInstance().AddDictionaryTarget(data["params"]["target"]);
				PlayerController.GetInstance().Save();
			}
		}
		else
		{
			terminal.InsertLog(data["data"]["message"]);
			terminal.StopProcessing();
		}
	}

	/// <summary>
	/// For each source, one tick per second adds up to 100 results until cpt reaches d/100 or t
	/// ticks have passed. With d = 250 the ticks add 100, 100 and 250 − 200 = 50, logging 100, 200
	/// and 250. With t = 2 the scan stops after 200. The results counter is summed across all
	/// sources.
	/// </summary>
	public IEnumerator OsintscanProcess(JSONNode data)
	{
		float results = 0f;
		int d = data["params"]["-d"].AsInt;
		int t = data["params"]["-t"].AsInt;
		foreach (JSONNode engine in data["params"]["-s"].AsArray)
		{
			bool isTimeOut = false;
			float cpt = 0f;
			terminal.InsertLog("\nStart scan " + engine.Value);
			while (cpt < (float)d / 100f && !isTimeOut)
			{
				yield return osintscanWait;
				cpt += 1f;
				results += ((cpt * 100f < (float)d) ? 100f : ((float)d - (cpt - 1f) * 100f));
				terminal.InsertLog(string.Concat("Scanned ", (cpt * 100f < (float)d) ? (cpt * 100f) : d, " results"));
				if (t > 0 && (int)cpt >= t)
				{
					isTimeOut = true;
				}
			}
			terminal.InsertLog(" ");
		}
		List<string> rs = new List<string>();
		InsertSeparator();
		List<string> cells = new List<string>();
		cells.Add("Domain");
		cells.Add("Status");
		cells.Add("Source");
		InsertTableRow(cells);
		int nbSources = (int)data["params"]["-s"].AsArray.Count;
		// Domains are de-duplicated across sources through rs, so each domain is listed once and
		// credited to the first source that returns it.
		foreach (JSONNode engine2 in data["params"]["-s"].AsArray)
		{
			JSONNode results2 = data["data"][engine2.Value];
			if (results2.AsObject != null)
			{
				foreach (KeyValuePair<string, JSONNode> pair in results2.AsObject)
				{
					if (!rs.Contains(pair.Key))
					{
						rs.Add(pair.Key);
						cells[0] = pair.Key;
						cells[1] = "[indexed]";
						cells[2] = engine2.Value;
						InsertTableRow(cells, true);
						PlayerController.GetInstance().AddDictionaryTarget(pair.Key);
						ARController.GetInstance().RegisterTargetFound(pair.Key);
					}
				}
			}
		}
		InsertSeparator();
		if (rs.Count > 0)
		{
			PlayerController.GetInstance().Save();
		}
		string report = TranslationController.GetInstance().GetTranslation("osintscan_report");
		// %result% receives the summed scan count from all sources, while %domains% and %sources%
		// receive the number of unique domains and of sources.
		report = report.Replace("%result%", results.ToString());
		report = report.Replace("%domains%", rs.Count.ToString());
		report = report.Replace("%s%", ((rs.Count != 1) ? "s" : string.Empty));
		report = report.Replace("%sources%", nbSources.ToString());
		report = report.Replace("%ss%", ((nbSources != 1) ? "s" : string.Empty));
		terminal.InsertLog("\n" + report);
		terminal.NewLine();
		terminal.StopProcessing();
		window.OnProcessComplete();
		MissionCenter.GetInstance().RegisterSuccessfulCommand(data["params"]);
		yield break;
	}

	public void OsintscanHelp()
	{
		terminal.InsertLog("osintscan: Online lookup of indexed domain name using public and private datasource.\n");
		terminal.InsertLog("Parameters:");
		terminal.InsertLog("> [target] : server IP or root level domain name");
		terminal.InsertLog("> -s [sources] : IP or Domain name for the lookup. Up to 5 simultaneous sources");
		terminal.InsertLog("> -d [limit] : Number of results to scan from the source database\n");
		terminal.InsertLog("Optional:");
		terminal.InsertLog("> -t [limit] : set a time limit (seconds) for the scan");
	}
}
