/*
 * Terminal app for the fingerprint command. It checks the target, asks /fingerprint for the
 * target's ports, and plays three loaders before printing a port table. Only the second loader is
 * handed FingerprintResult; the other two run beside it. A successful result is registered with
 * the mission center, stored in the player data (which is then saved) and sent to the AR
 * controller. FirewallClear sends the same request for a given URL, and FirewallBan prints a ban
 * message, after a delay when the firewall view animates the ban.
 */
using Newtonsoft.Json.Linq;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class HostFingerprint : AppTerminal
{   

    // properties
    public bool cannotBan;

    public override void Start()
    {
        terminal.RegisterCommand("fingerprint", new TerminalCommand(Fingerprint, FingerprintHelp));
        base.Start();
    }

    #region fingerprint
    /// <summary>
    /// Requires exactly one argument that IsValidHostName accepts and posts it as the target. It
    /// records the activity in the case file right after sending the request, before any reply
    /// arrives.
    /// </summary>
    public void Fingerprint(TerminalCommandRequest request)
    {
        // check if proper arguments was sent
        if (request.arguments.Count != 1 || !this.IsValidHostName(request.arguments[0], false))
        {
            ReportInvalidParameter("[target]", "fingerprint extranet.newsstreamlive.ca", false);
            return;
        }

        // prepare data for api
        var args = new Dictionary<string, string>();
        args.Add("target", request.arguments[0]);

        // show loader
        terminal.InsertLog("Processing...");

        APIController.GetInstance().Request("/fingerprint", args, WaitForFingerprint, OnAPIError);

        CaseFile.GetInstance().RegisterActivity("fingerprint");
    }

    public void OnItemError(string msg)
    {
        Debug.LogError(msg);
    }

    /// <summary>
    /// When the firewall view has setAnimBan set, WaitForBan waits 1.5 seconds before printing the
    /// same ban text and stopping processing.
    /// </summary>
    public void FirewallBan()
    {
        if (FirewallView.GetInstance().setAnimBan)
        {
            StartCoroutine(WaitForBan());
        }
        else
        {
            terminal.InsertLog("You have been banned.");
            terminal.NewLine();
            terminal.StopProcessing();
        }
    }

    IEnumerator WaitForBan()
    {
        yield return new WaitForSeconds(1.5f);

        terminal.InsertLog("You have been banned.");
        terminal.NewLine();
        terminal.StopProcessing();
    }

    /// <summary>
    /// Repeats the fingerprint request for the given url with no argument check and no case-file
    /// entry, so the reply takes the same WaitForFingerprint path.
    /// </summary>
    public void FirewallClear(string url)
    {
        var args = new Dictionary<string, string>();
        args.Add("target", url);  
        APIController.GetInstance().Request("/fingerprint", args, WaitForFingerprint, OnAPIError);
    }

    void WaitForFingerprint(JSONNode json)
    {        
        if (json["success"].AsBool)
        {
            terminal.InsertLog(TranslationController.GetInstance().GetTranslation("fingerprint_analysis_start") + "\n");

            // spawn loader
            TerminalLoader loader = Object.Instantiate(terminalLoader);
            loader.StartProcessing(0f, 5f, 0.1f, 0.1f);
            loader.AddRandomProcess(1, 65535);
            terminal.InsertLog(loader.transform);

            terminal.InsertLog(" ");
            TerminalLoader loader2 = Object.Instantiate(terminalLoader);
            loader2.StartProcessing(0f, 10f, 0.1f, 0.1f, FingerprintResult, json);
            loader2.AddRandomProcess(1, 65535);
            terminal.InsertLog(loader2.transform);

            terminal.InsertLog(" ");
            TerminalLoader loader3 = Object.Instantiate(terminalLoader);
            loader3.StartProcessing(0f, 7f, 0.1f, 0.1f);
            loader3.AddRandomProcess(1, 65535);
            terminal.InsertLog(loader3.transform);

            // Each port value goes to one of the three loaders at random. Integer Random.Range
            // excludes its upper bound, so r is 1, 2 or 3 with equal odds, and the else branch
            // covers 3.
            foreach (JSONNode node in json["data"]["ports"].AsArray)
            {
                int r = UnityEngine.Random.Range(1, 4);
                if(r == 1)
                {
                    loader.InsertPick(node.Value);
                }
                else if (r == 2)
                {
                    loader2.InsertPick(node.Value);
                }
                else
                {
                    loader3.InsertPick(node.Value);
                }
            }
        }
        else
        {
            // On failure the server's message is shown and processing stops without any loaders.
            terminal.InsertLog(json["data"]["message"].Value);
            terminal.NewLine();
            terminal.StopProcessing();
        }
    }

    /// <summary>
    /// Prints one row per port, with the requested target in the Domain column and the port's
    /// vulnerability flag shown as Vulnerable or Up to date.
    /// </summary>
    void FingerprintResult(JSONNode data)
    {
        // Relative widths of the four columns; they add up to 1.0.
        float[] w = new float[] { 0.4f, 0.1f, 0.3f, 0.2f };
        terminal.InsertLog(string.Empty);
        if (!data["success"].AsBool)
        {
            terminal.InsertLog("\nError: " + data["data"]["message"].Value);
        }
        else
        {
            // table header
            this.InsertSeparator();
            List<string> row = new List<string>();
            row.Add("Domain");
            row.Add("Port");
            row.Add("Technology");
            row.Add("Version");
            // The header and every row pass the same widths so the columns line up.
            this.InsertTableRow(row, false, false, w);

            // table content
            foreach (JSONNode node in data["data"]["ports"].AsArray)
            {
                row[0] = data["params"]["target"].Value;
                row[1] = node["number"].Value;
                row[2] = node["technology"].Value;
                row[3] = node["vulnerability"].AsBool ? "Vulnerable" : "Up to date";
                this.InsertTableRow(row, true, false, w);
            }

            // table footer
            this.InsertSeparator();
            terminal.InsertLog(TranslationController.GetInstance().GetTranslation("scan_completed"));
            MissionCenter.GetInstance().RegisterSuccessfulCommand(data["params"]);
            // Adds the response's technology as a dictionary switch and the target as
            // fingerprinted, then saves the player before telling the AR controller.
            PlayerController.GetInstance().AddDictionarySwitch(data["data"]["technology"].Value);
            PlayerController.GetInstance().AddFingerprint(data["params"]["target"].Value);
            PlayerController.GetInstance().Save();
            ARController.GetInstance().RegisterTargetFingerprint(data["params"]["target"].Value);
        }
        // The error branch and the success branch both end here, stopping processing and releasing
        // the window.
        terminal.NewLine();
        terminal.StopProcessing();
        window.OnProcessComplete();
    }

    public void FingerprintHelp()
    {
        terminal.InsertLog("Fingerprint: Inject a series of commands on open ports of a designated target and identify the technology behind it.\n");
        terminal.InsertLog("Parameters:");
        terminal.InsertLog("> [target] : server IP or sub-domain name");
    }
    #endregion

    public void OnPlayFabError(string e)
    {
        Debug.LogError(e);
    }
}
