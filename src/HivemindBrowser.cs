/*
 * Terminal app for a hivemind trading session. It registers hvm, ls, info and trade, logs in to a
 * .hvm host through the API, and keeps the returned root address and inventory for listing,
 * describing and requesting trades. Login either uses the -u and -p switches directly or asks the
 * terminal for credentials, which come back through LoginComplete. WaitForLogin stores the session
 * state and passes the response to a loader that leads on to LoginResults, which fills the
 * sidebar. ls, info and trade read the stored inventory, so they find trades only after a login
 * response has set it. A trade posts to a tracking endpoint and finishes in TradeResults, which
 * refreshes the sidebar row that Trade picked.
 */
using DarkTonic.MasterAudio;
using Newtonsoft.Json.Linq;
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed class HivemindBrowser : AppTerminal
{
    /// <summary>
    /// Scene references: the sidebar holds the trade rows that Trade searches and later refreshes,
    /// currentRow is the row Trade last matched, and welcomeMsg shows the server's welcome text
    /// after login.
    /// </summary>
    [Header("Hivemind Components")]
    public HivemindSidebar sidebar;
    public HivemindTradeRow currentRow;
    public Text welcomeMsg;

    // properties
    private string rootAddress;
    /// <summary>
    /// Target given to hvm, kept because LoginComplete and WaitForLogin run later and read it; it
    /// may carry a path after the first slash.
    /// </summary>
    private string host;
    /// <summary>
    /// Trade list from the last login response; it stays null until one arrives, which ls reports
    /// as no channel and GetTradeById treats as no match.
    /// </summary>
    private JSONNode inventory;

    /// <summary>
    /// Registers the four commands and the credential callback before base.Start, and clears the
    /// welcome text so it stays blank until a login completes.
    /// </summary>
    public override void Start()
    {
        // init commands
        terminal.RegisterCommand("hvm", new TerminalCommand(Login, LoginHelp));
        terminal.RegisterCommand("ls", new TerminalCommand(Ls, LsHelp));
        terminal.RegisterCommand("info", new TerminalCommand(Info, InfoHelp));
        terminal.RegisterCommand("trade", new TerminalCommand(Trade, TradeHelp));

        // LoginComplete is the callback that receives the username and password the terminal
        // collects after Login calls terminal.Auth.
        terminal.RegisterAuth(LoginComplete);

        // default values
        welcomeMsg.text = string.Empty;
        base.Start();
    }

    #region login
    /// <summary>
    /// Accepts exactly one argument naming a .hvm domain and stores it as host. It logs in at once
    /// when both -u and -p carry exactly one value each; otherwise it starts the terminal's
    /// authentication prompt.
    /// </summary>
    public void Login(TerminalCommandRequest request)
    {
        if (request.arguments.Count != 1 || !IsHivemindDomain(request.arguments[0]))
        {
            ReportInvalidParameter("[target]", "hvm tradename", false);
            return;
        }

        // Stored before the credentials are known, because LoginComplete may run later from the
        // auth prompt and reads host then.
        host = request.arguments[0];

        // check for username
        List<string> param;
        string username = string.Empty;
        // A switch given with zero or several values is ignored, which leaves the username empty
        // and forces the prompt.
        if (request.switches.TryGetValue("u", out param) && param.Count == 1)
        {
            username = param[0];
        }

        // check for password 
        string password = string.Empty;
        if (request.switches.TryGetValue("p", out param) && param.Count == 1)
        {
            password = param[0];
        }

        // Both values must be non-empty; for example, hvm a.hvm -u name without -p falls through
        // to the prompt.
        if (!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(password))
        {
            this.LoginComplete(username, password);
        }
        else
        {
            terminal.InsertLog("Authentication required...");
            // Processing is stopped and the window released so the user can type at the prompt;
            // LoginComplete then sends the request.
            terminal.Auth();
            terminal.StopProcessing();
            window.OnProcessComplete();
        }
    }

    /// <summary>
    /// Sends the stored host with the credentials to /hvmlogin; WaitForLogin handles the reply and
    /// OnAPIError handles request failures.
    /// </summary>
    public void LoginComplete(string u, string p)
    {
        var args = new Dictionary<string, string>();
        args.Add("target", host);
        args.Add("-username", u);
        args.Add("-password", p);
        APIController.GetInstance().Request("/hvmlogin", args, WaitForLogin, OnAPIError);
    }

    public void WaitForLogin(JSONNode data)
    {
        // Address and inventory are read before the success check, so a failed response also
        // replaces the values kept from an earlier login.
        rootAddress = data["data"]["address"].Value;
        inventory = data["data"]["inventory"];
        if (data["success"].AsBool)
        {
            terminal.InsertLog(string.Empty);
            this.InsertSeparator();

            // table header
            List<string> row = new List<string>();
            row.Add("Host");
            row.Add("WMI");
            this.InsertTableRow(row);

            // table content
            var paths = host.Split('/');
            // Keeps everything after the first slash as the WMI path. For example, host a.hvm/x/y
            // splits into three parts and gives /x/y, while a bare a.hvm gives [x].
            string path = paths.Length > 1 ? '/' + string.Join("/", paths, 1, paths.Length - 1) : "[x]";
            // The header list is reused, and its two cells are overwritten for the content row.
            row[0] = rootAddress;
            row[1] = path;
            this.InsertTableRow(row);

            // footer
            this.InsertSeparator();
            terminal.InsertLog(string.Empty);
            terminal.InsertLog("Establishing secure trading channel...");

            // spawn loader
            TerminalLoader loader = Object.Instantiate(terminalLoader);
            loader.width = loadingWidth;
            // The loader is handed LoginResults and the login data, so the sidebar loads when this
            // loader finishes rather than now.
            loader.StartProcessing(0f, 5f, 0.1f, 0.1f, LoginResults, data);
            terminal.InsertLog(loader.transform);
        }
        else
        {
            // On failure the server's message is shown and processing stops.
            terminal.InsertLog(data["data"]["message"].Value);
            terminal.NewLine();
            terminal.StopProcessing();
        }
    }

    /// <summary>
    /// Runs after the login loader: loads the sidebar from the full response, ends processing, and
    /// shows the welcome text from the same data.
    /// </summary>
    public void LoginResults(JSONNode data)
    {
        sidebar.LoadContent(data);

        terminal.InsertLog(string.Empty);
        terminal.InsertLog("Trading channel ready.");
        terminal.NewLine();
        terminal.StopProcessing();

        // login
        welcomeMsg.text = data["data"]["welcome"].Value;
    }

    public void LoginHelp()
    {
        terminal.InsertLog("hvm: establish a secure trading channel with a specific hivemind server node.\n");
        terminal.InsertLog("Parameters:");
        terminal.InsertLog("> [target] : hivemind server node root domain name");
        terminal.InsertLog("> -u [username] : username for authentication with HVMuser:guest");
        terminal.InsertLog("> -p [password] : password for authentication with HVMuser:guest\n");
    }
    #endregion

    #region ls
    /// <summary>
    /// Prints the stored inventory as an Intel, Requires and TradeID table, or prints a message
    /// when no login has set the inventory or it is empty. Every branch ends by stopping processing
    /// and completing the window.
    /// </summary>
    public void Ls(TerminalCommandRequest request)
    {
        terminal.InsertLog(string.Empty);
        if(inventory == null)
        {
            terminal.InsertLog("No trading chanel found.");
        }
        else if(inventory.AsArray.Count < 1)
        {
            terminal.InsertLog("Empty Inventory.");
        }
        else
        {
            // table header
            this.InsertSeparator();
            List<string> row = new List<string>();
            row.Add("Intel");
            row.Add("Requires");
            row.Add("TradeID");
            this.InsertTableRow(row);
            this.InsertSeparator();

            // table content
            terminal.InsertLog(" ");
            // Each entry supplies from.title, to.title and trade_id; the blank line after each row
            // spaces the table out.
            foreach (JSONNode node in inventory.AsArray)
            {
                row[0] = node["from"]["title"].Value;
                row[1] = node["to"]["title"].Value;
                row[2] = node["trade_id"].Value;
                this.InsertTableRow(row);
                terminal.InsertLog(" ");
            }

            // footer
            this.InsertSeparator();
        }
        terminal.NewLine();
        terminal.StopProcessing();
        window.OnProcessComplete();
    }

    public void LsHelp()
    {
        terminal.InsertLog("ls: display a full list of intel available for trade.\n");
        terminal.InsertLog("Parameters:");
        terminal.InsertLog("> [target] : hivemind server node root domain name");
    }
    #endregion

    #region info
    /// <summary>
    /// Needs exactly one argument, looks it up in the inventory, and prints both sides of the trade
    /// with level and description, ending with the exact trade command to type.
    /// </summary>
    public void Info(TerminalCommandRequest request)
    {
        if (request.arguments.Count != 1)
        {
            ReportInvalidParameter("[tradeID]", "info tradeID", false);
            return;
        }

        // Matching is an exact string comparison on trade_id, so 07 does not find 7.
        JSONNode trade = this.GetTradeById(request.arguments[0]);
        if (trade == null)
        {
            terminal.InsertLog(string.Empty);
            terminal.InsertLog("Error: Invalid tradeID.");
        }
        else
        {
            terminal.InsertLog(string.Empty);
            terminal.InsertLog("Trade ID: " + trade["trade_id"].Value);

            // table header
            this.InsertSeparator();
            terminal.InsertLog("Intel:");
            terminal.InsertLog("<b>" + trade["from"]["title"].Value + "</b>");
            terminal.InsertLog("> Level " + trade["from"]["level"].Value);
            terminal.InsertLog(trade["from"]["description"].Value);

            // table content
            terminal.InsertLog(" ");
            terminal.InsertLog("Requires:");
            terminal.InsertLog("<b>" + trade["to"]["title"].Value + "</b>");
            terminal.InsertLog("> Level " + trade["to"]["level"].Value);
            terminal.InsertLog(trade["to"]["description"].Value);

            // table footer
            this.InsertSeparator();
            terminal.InsertLog(" ");
            terminal.InsertLog("To make this transaction, type this command: <b>trade " + trade["trade_id"].Value + "</b>.");
        }
        terminal.NewLine();
        terminal.StopProcessing();
        window.OnProcessComplete();
    }

    public void InfoHelp()
    {
        terminal.InsertLog("info: return info about a specific trade id.\n");
        terminal.InsertLog("Parameters:");
        terminal.InsertLog("> [tradeID] : ID of the transaction");
    }
    #endregion

    #region trade
    /// <summary>
    /// Finds the sidebar row for a numeric id and refuses when that row shows both items as owned.
    /// Otherwise it checks the id against the inventory and posts the trade to /track/hivemind.
    /// </summary>
    public void Trade(TerminalCommandRequest request)
    {
        if (request.arguments.Count != 1)
        {
            ReportInvalidParameter("[tradeID]", "trade tradeID", false);
            return;
        }

        int tradeId;
        // A non-numeric argument matches no row but still reaches the inventory lookup, which
        // compares strings.
        bool isNumber = int.TryParse(request.arguments[0], out tradeId);
        // If several rows share the id, the last one is kept; with no match, currentRow keeps
        // whatever an earlier trade set.
        foreach (HivemindTradeRow htr in sidebar.tradeRows)
        {
            if(isNumber && htr.tradeId == tradeId)
            {
                currentRow = htr;
            }
        }

        // The trade counts as already done when both the from and to items of the row are flagged
        // isYes.
        if (this.currentRow != null && this.currentRow.itemFrom.isYes && this.currentRow.itemTo.isYes)
        {
            terminal.InsertLog(string.Empty);
            terminal.InsertLog("Error: You already have the item.");
            terminal.NewLine();
            terminal.StopProcessing();
        }
        else
        {
            JSONNode trade = this.GetTradeById(request.arguments[0]);
            if (trade == null)
            {
                terminal.InsertLog(string.Empty);
                terminal.InsertLog("Error: Invalid tradeID.");
                terminal.NewLine();
                terminal.StopProcessing();
                window.OnProcessComplete();
            }
            else
            {
                var args = new Dictionary<string, string>();
                args.Add("address", rootAddress);
                args.Add("stat", "item-trade");
                args.Add("user_id", PlayerController.GetInstance().playFabId);
                args.Add("trade_id", request.arguments[0]);
                // The request carries the session's root address, the player's id and the trade id
                // as typed; WaitForTrade handles the reply.
                APIController.GetInstance().Request("/track/hivemind", args, WaitForTrade, OnAPIError);
            }
        }
    }

    /// <summary>
    /// On success it shows two loaders. Only the second is handed TradeResults and the data, so the
    /// results appear when it finishes.
    /// </summary>
    public void WaitForTrade(JSONNode data)
    {
        if (data["success"].AsBool)
        {
            terminal.InsertLog(string.Empty);
            terminal.InsertLog("Downloading intel...");

            // spawn loader
            TerminalLoader loader = Object.Instantiate(terminalLoader);
            loader.width = loadingWidth;
            loader.StartProcessing(0f, 5f, 0.1f, 0.1f);
            terminal.InsertLog(loader.transform);

            terminal.InsertLog(string.Empty);
            terminal.InsertLog("Uploading intel...");
            TerminalLoader loader2 = Object.Instantiate(terminalLoader);
            loader2.width = loadingWidth;
            loader2.StartProcessing(0f, 7f, 0.1f, 0.1f, TradeResults, data);
            terminal.InsertLog(loader2.transform);
        }
        else
        {
            terminal.InsertLog(data["data"]["message"].Value);
            terminal.NewLine();
            terminal.StopProcessing();
        }
    }
    /// <summary>
    /// Sends the server's message to the Unity console rather than the terminal, and refreshes the
    /// sidebar's currentRow, the row chosen in Trade.
    /// </summary>
    public void TradeResults(JSONNode data)
    {
        // upload done
        terminal.InsertLog(string.Empty);
        terminal.InsertLog("Trade sucessfuly completed, congratulations!");
        terminal.InsertLog("New intel available in Agent Profile.");
        Debug.Log(data["data"]["message"].Value);
        sidebar.RefreshItems(currentRow);
        terminal.NewLine();
        terminal.StopProcessing();
        window.OnProcessComplete();
    }

    public void TradeHelp()
    {
        terminal.InsertLog("trade: process a secure transfer of intel for the specified trade id.\n");
        terminal.InsertLog("Parameters:");
        terminal.InsertLog("> [tradeID] : ID of the transaction");
    }
    #endregion

    #region utils
    /// <summary>
    /// Checks only that the part before the first slash ends in .hvm. For example, abc.hvm/data
    /// passes while abc.hvmx and .hv fail; an empty string gives a part shorter than four
    /// characters and fails.
    /// </summary>
    bool IsHivemindDomain(string d)
    {
        d = d.Split('/')[0];
        if (d.Length < 4 || d.Substring(d.Length - 4) != ".hvm")
            return false;
        return true;
    }

    /// <summary>
    /// Linear scan that returns the first entry whose trade_id text equals the argument, or null
    /// when there is no inventory or no match.
    /// </summary>
    JSONNode GetTradeById(string tradeID)
    {
        if (this.inventory != null)
        {
            foreach (JSONNode node in this.inventory.AsArray)
            {
                if (node["trade_id"].Value == tradeID)
                {
                    return node;
                }
            }
        }
        return null;
    }
    #endregion
}
