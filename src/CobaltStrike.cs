/*
 * Terminal app that keeps the player's current level and writes scan output and fixed failure
 * messages to its terminal. Each message path ends with a new line and StopProcessing. KickOutUser
 * broadcasts ClearHost down this object's hierarchy before logging the kick-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CobaltStrike : AppTerminal
{
    private int currentLevel;
    public CobaltAuth authRef;
    
	/// <summary>
	/// One cached wait reused for every tick of the scan loop.
	/// </summary>
	private WaitForSeconds scanHostWait = new WaitForSeconds(0.2f);
    
    public override void Start()
    {
        base.Start();
    }

    void Update()
    {

    }

    public void SetCurrentLevel(int lvl)
    {
        currentLevel = lvl;
    }

    public int GetCurrentLvl()
    {
        return currentLevel;
    }

    public IEnumerator StartScanHost(SimpleJSON.JSONNode data)
    {
        Debug.Log("coucou");
		terminal.InsertLog ("ASP Scan started...");
		yield return new WaitForSeconds (0.2f);

		terminal.InsertLog ("\n");

		// Each host draws an integer tick from 0 to 16, because the int Range excludes 17. The
		// loop adds 1 to cpt every 0.2 s until it reaches 16, about 3.2 s, and prints each host
		// whose tick equals cpt. A host that drew 5 appears after about 1 s.
		int cpt = 0;
		int time = 16;
		int speed = 1;
		List<float> randomnumbs = new List<float> ();

		foreach (SimpleJSON.JSONNode n in data ["data"]["hosts"].AsArray) 
		{
			int r = Random.Range (0, 17);
			randomnumbs.Add (r);
		}

		while (time > cpt) 
		{
			yield return scanHostWait;
			cpt += speed;

			for(int i = 0; i < randomnumbs.Count; i ++)
			{
				if (randomnumbs [i] == cpt) 
				{
					List<string> s = new List<string> ();
					s.Add ("host found: " + data ["data"] ["hosts"].AsArray [i] ["ip"].Value);
					InsertTableRow (s, true);
				}
			}
		}

        terminal.NewLine();
        terminal.StopProcessing();
    }

    public void NoScanToHost()
    {
        terminal.InsertLog("No scan to host");
        terminal.NewLine();
        terminal.StopProcessing();
    }

    public void NoScriptToRun()
	{
        terminal.InsertLog("No script to run");
        terminal.NewLine();
        terminal.StopProcessing();
    }

    public void NoAuth()
    {
        terminal.InsertLog("Authentification Failed");
        terminal.NewLine();
        terminal.StopProcessing();
    }

    public void KickOutUser()
    {
        gameObject.BroadcastMessage("ClearHost", SendMessageOptions.DontRequireReceiver);
        terminal.InsertLog("You have been kicked out due to suspicious activities.");
    }
}
