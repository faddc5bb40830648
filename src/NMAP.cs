/*
 * Terminal app for network discovery. nmap asks /nmap for the current network's WMI paths,
 * portscan queries one target's ports, and render asks for a topology image. Results from nmap
 * feed later commands: each path goes into the portscan command's dictionary and into the player
 * data, and the scanned proxy is remembered. render checks that list against the registry's
 * current proxy before calling the API. Each reply either stops with an error or prints its
 * results and registers the command with the mission center.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;
public sealed class NMAP : AppTerminal
{
    // properties
    private TerminalCommand portscanCommand;
    /// <summary>
    /// Proxies that nmap has completed on; render refuses any proxy not listed here.
    /// </summary>
    private List<string> scannedNetworks = new List<string>();

    public override void Start()
    {
        // Kept in a field so that NmapResult can add the scanned paths to this command's
        // dictionary.
        portscanCommand = new TerminalCommand(portscan, portscanHelp);
        terminal.RegisterCommand("nmap", new TerminalCommand(Nmap, NmapHelp));
        terminal.RegisterCommand("portscan", portscanCommand);
        terminal.RegisterCommand("render", new TerminalCommand(Render, RenderHelp));
         
        base.Start();
    }

    #region nmap
    /// <summary>
    /// Sends an empty argument set; NmapResult later reads the proxy that was used from the
    /// response's params -proxy.
    /// </summary>
    public void Nmap(TerminalCommandRequest request)
    {
        var args = new Dictionary<string, string>();
        APIController.GetInstance().Request("/nmap", args, WaitForNmap, OnAPIError);
    }

    public void WaitForNmap(JSONNode data)
    {
        terminal.InsertLog("Processing...");
        if (!data["success"].AsBool)
        {
            terminal.InsertLog(" ");
            terminal.InsertLog("Error: " + data["data"]["message"].Value);
            terminal.NewLine();
            terminal.StopProcessing();
            window.OnProcessComplete();
        }else
        {

            terminal.InsertLog("Nmap started...");
            terminal.InsertLog(" ");

            // spawn loader
            TerminalLoader loader = Object.Instantiate(terminalLoader);
            // Only this loader is handed NmapResult and the data; the other four just run beside
            // it.
            loader.StartScan(8, 5f, 0.1f, NmapResult, data);
            terminal.InsertLog(loader.transform);

            // 4 dummy loaders
            TerminalLoader loader2 = Object.Instantiate(terminalLoader);
            loader2.StartScan(8, 5f, 0.1f);
            terminal.InsertLog(loader2.transform);
            TerminalLoader loader3 = Object.Instantiate(terminalLoader);
            loader3.StartScan(8, 5f, 0.1f);
            terminal.InsertLog(loader3.transform);
            TerminalLoader loader4 = Object.Instantiate(terminalLoader);
            loader4.StartScan(8, 5f, 0.1f);
            terminal.InsertLog(loader4.transform);
            TerminalLoader loader5 = Object.Instantiate(terminalLoader);
            loader5.StartScan(8, 5f, 0.1f);
            terminal.InsertLog(loader5.transform);
        }
    }

    void NmapResult(JSONNode data)
    {
        List<string> row = new List<string>();

        int res = data["data"]["wmi"].AsArray.Count;
        // table header
        this.InsertSeparator();
        row.Add("Path");
        row.Add("Registry");
        this.InsertTableRow(row);

        // table content
        foreach (JSONNode node in data["data"]["wmi"].AsArray)
        {
            row[0] = node["path"].Value;
            row[1] = node["registry"].Value;
            this.InsertTableRow(row, true, true);
            // register portscan paths
            portscanCommand.dictionary.Add(node["path"].Value);
            PlayerController.GetInstance().AddDictionaryWMI(node["root"].Value + node["path"].Value);
            ARController.GetInstance().RegisterTargetFound(node["root"].Value + node["path"].Value);
        }
        // The player is saved once after the loop rather than once per row.
        PlayerController.GetInstance().Save();
        // table footer
        this.InsertSeparator();
        terminal.InsertLog(" ");
        // The wording follows the count: 1 gives "1 result found", while 0 or 2 give "results".
        terminal.InsertLog("Scan completed, " + res.ToString() + " result" + (res == 1 ? string.Empty : "s") + " found.");
        MissionCenter.GetInstance().RegisterSuccessfulCommand(data["params"]);
        terminal.NewLine();
        terminal.StopProcessing();
        window.OnProcessComplete();

        // Recorded after the window is released; running nmap again on the same proxy adds no
        // second entry.
        if (!IsNetworkScanned(data["params"]["-proxy"].Value))
        {
            scannedNetworks.Add(data["params"]["-proxy"].Value);
        }
    }

    public bool IsNetworkScanned(string n)
    {
        return scannedNetworks.Contains(n);
    }

    public void NmapHelp()
    {
        terminal.InsertLog("nmap: Run a scan within the internal network you are currently accessing.\n");
    }
    #endregion

    #region portscan
    /// <summary>
    /// Needs at least one argument, and extra ones are ignored. IsValidPath accepts any string, so
    /// only an empty argument list is rejected.
    /// </summary>
    public void portscan(TerminalCommandRequest request)
    {
        // check if proper arguments was sent
        if (request.arguments.Count == 0 || !this.IsValidPath(request.arguments[0]))
        {
            ReportInvalidParameter("[target]", "portscan 8082", false);
            return;
        }

        // prepare data for api
        var args = new Dictionary<string, string>();
        args.Add("target", request.arguments[0]);

        APIController.GetInstance().Request("/portscan", args, portscanResult, OnAPIError);
    }

    /// <summary>
    /// Called straight from the API reply with no loader. Prints Service, Port, Status and Version
    /// rows, and every listed port is shown as Active.
    /// </summary>
    public void portscanResult(JSONNode data)
    {
        List<string> row = new List<string>();

        int res = data["data"]["ports"].AsArray.Count;
        terminal.InsertLog(" ");
        terminal.InsertLog("Portscan for " + data["params"]["target"].Value);
        this.InsertSeparator();
        row.Add("Service");
        row.Add("Port");
        row.Add("Status");
        row.Add("Version");
        this.InsertTableRow(row);

        // table content
        foreach (JSONNode node in data["data"]["ports"].AsArray)
        {
            row[0] = node["technology"].Value;
            row[1] = node["port"].Value;
            row[2] = "Active";
            row[3] = node["vulnerability"].AsBool ? "Vulnerable" : "Up to date";
            this.InsertTableRow(row, true);
        }

        // table footer
        this.InsertSeparator();
        terminal.InsertLog(" ");
        terminal.InsertLog("Scan completed, " + res.ToString() + " service" + (res == 1 ? string.Empty : "s") + " found.");
        // Only a scan that found services marks root plus target as fingerprinted, saves the
        // player and tells the AR controller.
        if(res > 0)
        {
            PlayerController.GetInstance().AddFingerprint(data["data"]["root"].Value + data["params"]["target"].Value);
            PlayerController.GetInstance().Save();
            ARController.GetInstance().RegisterTargetFound(data["data"]["root"].Value + data["params"]["target"].Value);
        }
        
        MissionCenter.GetInstance().RegisterSuccessfulCommand(data["params"]);

        terminal.NewLine();
        terminal.StopProcessing();
        window.OnProcessComplete();
    }

    public void portscanHelp()
    {
        terminal.InsertLog("portscan: Portscan a network path to index all ports, technologies and versions hosted within this server.\n");
        terminal.InsertLog("Parameters:");
        terminal.InsertLog("> [target] : hostname or ip");
    }
    #endregion

    #region render
    /// <summary>
    /// Refuses when the registry's proxy is localhost or was never recorded by NmapResult;
    /// otherwise it posts an empty request to /render.
    /// </summary>
    public void Render(TerminalCommandRequest request)
    {

        string proxy = TurbineC2Registry.GetInstance().GetProxy();

        if (!IsNetworkScanned(proxy) || proxy == "localhost")
        {
            terminal.InsertLog("\nError: Network not scanned. You need to scan this network using nmap before you can perform a render.");
            terminal.NewLine();
            terminal.StopProcessing();
            window.OnProcessComplete();
            return;
        }

        var args = new Dictionary<string, string>();
        APIController.GetInstance().Request("/render", args, WaitForRender, OnAPIError);
    }

    public void WaitForRender(JSONNode data)
    {
        // show loader
        terminal.InsertLog("Processing...");
        if (!data["success"].AsBool)
        {
            terminal.InsertLog("\nError: Unable to render network mapping.");
            terminal.NewLine();
            terminal.StopProcessing();
            window.OnProcessComplete();
        }else
        {
            terminal.InsertLog("Generating network topology...\n");

            // spawn loader
            TerminalLoader loader = Object.Instantiate(terminalLoader);
            // The loader is handed RenderResult and the data, so the image opens when it finishes.
            loader.StartProcessing(0f, 2f, 0.1f, 0.1f, RenderResult, data);
            terminal.InsertLog(loader.transform);
        }
    }

    public void RenderResult(JSONNode data)
    {
        // The image opens only when the response has an nmap entry; the mission registration and
        // the cleanup run either way.
        if (data["data"]["nmap"] != null)
        {
            AppManager.GetInstance().OpenImage(data["data"]["nmap"].Value);
            terminal.InsertLog(" ");
            terminal.InsertLog("Network Mapping successful.");
            terminal.InsertLog("Launching Image Viewer...");
        }
        MissionCenter.GetInstance().RegisterSuccessfulCommand(data["params"]);
        terminal.NewLine();
        terminal.StopProcessing();
        window.OnProcessComplete();
    }

    public void RenderHelp()
    {
        terminal.InsertLog("render: Generate a visual topology of the network.\n");
    }
    #endregion

    #region utils
    /// <summary>
    /// Returns true for every input.
    /// </summary>
    bool IsValidPath(string path)
    {
        return true;
    }
    #endregion  
}
