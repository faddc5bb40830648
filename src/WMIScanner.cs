/*
 * Terminal app that adds 'netscan' and 'dig' commands. netscan calls the API and shows five
 * animated scan loaders. When the first loader finishes, it prints the found WMI paths and feeds
 * them into the dig command's dictionary and the player and AR records. dig queries a single path
 * and tabulates its services. Each result handler ends the command and calls
 * window.OnProcessComplete so an unfocused window flashes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public sealed class WMIScanner : AppTerminal {
  /// <summary>
  /// Kept in a field, unlike the netscan command, so NetscanResult can add discovered paths to its
  /// dictionary.
  /// </summary>
  TerminalCommand digCommand;
  /// <summary>
  /// Proxy values that have completed a netscan, each stored once; IsNetworkScanned checks it.
  /// </summary>
  List<string> scannedNetworks = new List<string>();

  /// <summary>
  /// Registers its own commands before base.Start, which adds the defaults and starts the load bar.
  /// </summary>
  public override void Start() {
    // Commands
    this.digCommand = new TerminalCommand(this.Dig, this.DigHelp);
    this.terminal.RegisterCommand("netscan", new TerminalCommand(this.Netscan, this.NetscanHelp));
    this.terminal.RegisterCommand("dig", this.digCommand);

    // Start
    base.Start();
  }

  /// <summary>
  /// Sends an empty input set; the result arrives in WaitForNetscan, or in OnAPIError on failure.
  /// </summary>
  public void Netscan(TerminalCommandRequest request) {
    // Form API inputs
    Dictionary<string, string> inputs = new Dictionary<string, string>();

    // Call netscan endpoint
    APIController.GetInstance().Request("/netscan", inputs, this.WaitForNetscan, this.OnAPIError);
    CaseFile.GetInstance().RegisterActivity("wmiscanner");
  }

  public void WaitForNetscan(JSONNode data) {
    // Fake processing
    this.terminal.InsertLog("Processing...");

    // A response with success false prints the server message and ends the command without showing
    // any loaders.
    if (!data["success"].AsBool) {
      this.terminal.InsertLog(" ");
      this.terminal.InsertLog("Error: " + data["data"]["message"].Value);

      this.terminal.NewLine();
      this.terminal.StopProcessing();
      this.window.OnProcessComplete();

      return;
    }

    // Else, continue...
    this.terminal.InsertLog("SCAN -computername FROM Win32_service -filter \"type=app | database\"");
    this.terminal.InsertLog("Netscan started...");
    this.terminal.InsertLog(" ");

    // Only this first loader carries the NetscanResult callback and the response data; the other
    // four are display only, so results print when the first one finishes.
    TerminalLoader loader1 = Instantiate(this.terminalLoader) as TerminalLoader;
    loader1.StartScan(8, 5.0f, 0.1f, this.NetscanResult, data);
    this.terminal.InsertLog(loader1.transform);

    TerminalLoader loader2 = Instantiate(this.terminalLoader) as TerminalLoader;
    loader2.StartScan(8, 5.0f, 0.1f, null, null);
    this.terminal.InsertLog(loader2.transform);

    TerminalLoader loader3 = Instantiate(this.terminalLoader) as TerminalLoader;
    loader3.StartScan(8, 5.0f, 0.1f, null, null);
    this.terminal.InsertLog(loader3.transform);

    TerminalLoader loader4 = Instantiate(this.terminalLoader) as TerminalLoader;
    loader4.StartScan(8, 5.0f, 0.1f, null, null);
    this.terminal.InsertLog(loader4.transform);

    TerminalLoader loader5 = Instantiate(this.terminalLoader) as TerminalLoader;
    loader5.StartScan(8, 5.0f, 0.1f, null, null);
    this.terminal.InsertLog(loader5.transform);
  }

  /// <summary>
  /// Prints a path and registry row for each entry in data.wmi and registers each path with the dig
  /// command, the player dictionary and the AR targets. It saves once after the loop.
  /// </summary>
  void NetscanResult(JSONNode data) {
    // Track
    List<string> cols = new List<string>();
    int n = data["data"]["wmi"].AsArray.Count;

    // Header
    this.InsertSeparator();

    cols.Add("Path");
    cols.Add("Registry");
    this.InsertTableRow(cols);

    // Loop results
    foreach (JSONNode port in data["data"]["wmi"].AsArray) {
      // Form row contents
      cols[0] = port["path"].Value;
      cols[1] = port["registry"].Value;
      // Result rows use the selectable, widened cell form; the header row above stays plain.
      this.InsertTableRow(cols, true, true);

      // Register discovery
      this.digCommand.dictionary.Add(port["path"].Value);

      // Player and AR records use root plus path, while the dig dictionary gets the path alone.
      PlayerController.GetInstance().AddDictionaryWMI(port["root"].Value + port["path"].Value);
      ARController.GetInstance().RegisterTargetFound(port["root"].Value + port["path"].Value);
    }

    PlayerController.GetInstance().Save();

    // Footer
    this.InsertSeparator();
    this.terminal.InsertLog(" ");
    // Example: n = 1 prints '1 result found.', n = 3 prints '3 results found.'
    this.terminal.InsertLog("Scan completed, " + n + " result" + (n == 1 ? string.Empty : "s") + " found.");

    // Broadcast success
    MissionCenter.GetInstance().RegisterSuccessfulCommand(data["params"]);

    this.terminal.NewLine();
    this.terminal.StopProcessing();
    this.window.OnProcessComplete();

    // Checked first so a proxy scanned again is not added twice.
    if (!this.IsNetworkScanned(data["params"]["-proxy"].Value)) {
      this.scannedNetworks.Add(data["params"]["-proxy"].Value);
    }
  }

  public bool IsNetworkScanned(string n) {
    return this.scannedNetworks.Contains(n);
  }

  public void NetscanHelp() {
    this.terminal.InsertLog("netscan: Run a scan within the internal network you are currently accessing.\n");
  }

  /// <summary>
  /// Needs a target argument; without one it prints the invalid-parameter message with a sample and
  /// ends the command.
  /// </summary>
  public void Dig(TerminalCommandRequest request) {
    if (request.arguments.Count == 0
    || !this.IsValidPath(request.arguments[0])) {
      this.ReportInvalidParameter("[target]", "dig /srv-admin/employee_registry");
      return;
    }

    // Form API inputs
    Dictionary<string, string> inputs = new Dictionary<string, string>();

    inputs.Add("target", request.arguments[0]);

    // Call dig endpoint
    APIController.GetInstance().Request("/dig", inputs, this.DigResult, this.OnAPIError);
    CaseFile.GetInstance().RegisterActivity("wmiscanner");
  }

  /// <summary>
  /// Prints a four-column table from data.ports as selectable cells without the minimum width.
  /// Status is always 'Active', and the vulnerability flag becomes 'Vulnerable' or 'Up to date'.
  /// </summary>
  public void DigResult(JSONNode data) {
    // Track
    List<string> cols = new List<string>();
    int n = data["data"]["ports"].AsArray.Count;

    // Top spacing
    this.terminal.InsertLog(" ");
    this.terminal.InsertLog("WMI query for " + data["params"]["target"].Value);

    // Header
    this.InsertSeparator();

    cols.Add("Service");
    cols.Add("Port");
    cols.Add("Status");
    cols.Add("Version");
    this.InsertTableRow(cols);

    // Loop results
    foreach (JSONNode port in data["data"]["ports"].AsArray) {
      // Form row contents
      cols[0] = port["technology"].Value;
      cols[1] = port["port"].Value;
      cols[2] = "Active";
      cols[3] = port["vulnerability"].AsBool ? "Vulnerable" : "Up to date";
      this.InsertTableRow(cols, true);
    }

    // Footer
    this.InsertSeparator();
    this.terminal.InsertLog(" ");
    this.terminal.InsertLog("Scan completed, " + n + " service" + (n == 1 ? string.Empty : "s") + " found.");

    // Only a query that found at least one service records a fingerprint and an AR target, both
    // keyed by root plus target.
    if (n > 0) {
      PlayerController.GetInstance().AddFingerprint(data["data"]["root"].Value + data["params"]["target"].Value);
      PlayerController.GetInstance().Save();

      ARController.GetInstance().RegisterTargetFound(data["data"]["root"].Value + data["params"]["target"].Value);
    }

    // One specific target reached through one specific proxy runs the man-in-the-middle view's
    // script, but only while that view is listening on the same VPN.
    if (data["params"]["target"].Value == "/despachos_judiciales/reset-feed/" && data["params"]["-proxy"].Value == "maski.ramajudicial.gov.co") {
      if (ManInTheMiddleView.GetInstance().isListening && ManInTheMiddleView.GetInstance().vpn == "maski.ramajudicial.gov.co") {
        ManInTheMiddleView.GetInstance().RunActivityScript();
      }
    }

    // Broadcast success
    MissionCenter.GetInstance().RegisterSuccessfulCommand(data["params"]);

    this.terminal.NewLine();
    this.terminal.StopProcessing();
    base.window.OnProcessComplete();
  }

  public void DigHelp() {
    this.terminal.InsertLog("dig: Dig into a network path to index all ports and technologies hosted within this server.\n");

    this.terminal.InsertLog("Parameters:");
    this.terminal.InsertLog("> [target] : internal WMI path");
  }

  private bool IsValidPath(string path) {
    return true;
  }
}
