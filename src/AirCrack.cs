/*
 * Terminal app with two commands. airodump posts to the API's /airodump endpoint and, when the
 * answer comes, logs each station and hands the list to the graph; aircrack -m MAC asks the graph
 * to show that device. OnCapture and Aircrack each end with StopProcessing, airodump's only once
 * its answer has been handled.
 */
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Terminal app for the wifi capture: airodump records the stations seen on the current network
/// over the week and plots them; aircrack -m MAC picks one device out of the plot.
/// </summary>
public class AirCrack : AppTerminal
{
	public AircrackGraph graph;

	public override void Start()
	{
		terminal.RegisterCommand("airodump", new TerminalCommand(Airodump, AirodumpHelp));
		terminal.RegisterCommand("aircrack", new TerminalCommand(Aircrack, AircrackHelp));
		base.Start();
	}

	public void Airodump(TerminalCommandRequest request)
	{
		APIController.GetInstance().Request("/airodump", new Dictionary<string, string>(), OnCapture, OnAPIError);
	}

	private void OnCapture(JSONNode data)
	{
		// On failure the server's message is logged and the graph is left as it was.
		if (!data["success"].AsBool)
		{
			terminal.InsertLog(data["data"]["message"].Value);
			terminal.StopProcessing();
			return;
		}
		List<AircrackDbEntry> database = new List<AircrackDbEntry>();
		// Entries are numbered 0, 1, 2… in arrival order.
		int i = 0;
		foreach (JSONNode s in data["data"]["stations"].AsArray)
		{
			database.Add(new AircrackDbEntry(i++, s["mac"].Value, s["vendor"].Value, s["day"].Value, s["hour"].AsInt));
			terminal.InsertLog(s["mac"].Value + "  " + s["vendor"].Value + "  " + s["day"].Value + " " + s["hour"].AsInt + "h");
		}
		graph.RefreshDatabase(database);
		terminal.InsertLog(database.Count + " stations captured.");
		terminal.StopProcessing();
	}

	public void AirodumpHelp()
	{
		terminal.InsertLog("airodump: captures the wifi stations of the current network.");
	}

	public void Aircrack(TerminalCommandRequest request)
	{
		List<string> mac;
		// Exactly one -m value is needed; a missing switch or several values print usage.
		if (!request.switches.TryGetValue("m", out mac) || mac.Count != 1)
		{
			terminal.InsertLog("Usage: aircrack -m [MAC]");
		}
		else
		{
			graph.ActivateMac(mac[0]);
			terminal.InsertLog("Tracking " + mac[0]);
		}
		terminal.StopProcessing();
	}

	public void AircrackHelp()
	{
		terminal.InsertLog("aircrack -m [MAC]: shows when a device was seen.");
	}
}
