/*
 * Base behaviour for terminal-style apps. It registers a shared set of commands, shows a load bar
 * and intro text, and sends keyboard input back to the Terminal. It also gives subclasses helpers
 * to print errors, separators and table rows. Subclasses register their own commands in Start
 * before calling this Start, so both sets end up in terminal.commands, which Help lists. Start
 * leaves the terminal processing until the load bar finishes, and command handlers end by calling
 * terminal.NewLine and terminal.StopProcessing, either directly or through ReportError, OnAPIError
 * or the API callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using SimpleJSON;

public abstract class AppTerminal : App {
  [Header("Terminal Components")]
  public Terminal terminal;
  public TerminalRow terminalTableRow;
  public TerminalLoader terminalLoader;

  [Header("Terminal Settings")]
  public string welcomeMessage = "Welcome to %app_title% (version %app_version%)";
  public string helpMessage = "Run 'help' to display the help index. Run 'help <command>' to display help for specific commands.";
  /// <summary>
  /// Overwritten in Start from the theme base colour and placed after '#' inside a rich-text colour
  /// tag, so it is expected without a leading '#'.
  /// </summary>
  public string hintColour = string.Empty;
  public float loadingWidth = 40.0f;
  /// <summary>
  /// Printed one entry per line after the welcome message; entries containing 'Example:' get the
  /// hint colour applied to the text after that marker.
  /// </summary>
  public List<string> introMessage;
  public int category;

  /// <summary>
  /// Registers the default commands, then puts the terminal into processing mode behind a load bar;
  /// OnTerminalLoaded is the bar's callback that prints the intro and releases the terminal.
  /// </summary>
  public override void Start() {
    // Default commands
    this.terminal.RegisterCommand("help", new TerminalCommand(this.Help, this.HelpHelp));
    this.terminal.RegisterCommand("exit", new TerminalCommand(this.Exit, this.ExitHelp));
    this.terminal.RegisterCommand("ssh", new TerminalCommand(this.SpecialMissionHivemind, this.sshHelp));
    this.terminal.RegisterCommand("purge", new TerminalCommand(this.PurgeViewport, this.PurgeHelp));
    this.terminal.RegisterCommand("cryptnet", new TerminalCommand(this.OpenVideoApp, this.CryptnetHelp));
    this.terminal.RegisterCommand("whitechapel", new TerminalCommand(this.Whitechapel, this.WhitechapelHelp));

    // Processing feedback
    this.terminal.StartProcessing();
    this.terminal.InsertLog(TranslationController.GetInstance().GetTranslation("loading_module"));

    this.hintColour = ColorToHex.GetHex(GameController.GetInstance().theme.baseColor);

    // The loader is created from its prefab and placed into the log like a line of text; its width
    // is set before StartProcessing begins.
    TerminalLoader loadBar = Instantiate(this.terminalLoader) as TerminalLoader;
    loadBar.width = this.loadingWidth;
    loadBar.StartProcessing(0, 10, 2, 0.25f, this.OnTerminalLoaded, null);
    this.terminal.InsertLog(loadBar.transform);

    // Init
    OSAI.GetInstance().InitiateModule(this.category, 0f);

    // Return to default
    base.Start();
  }

  /// <summary>
  /// Any key press that is not one of the three mouse buttons sends the terminal back to its input
  /// line, so clicks alone never redirect input.
  /// </summary>
  void Update() {
    if (this.CheckKeyboardInputOnly()) {
      StartCoroutine(this.ReturnToCommand());
    }
  }

  private bool CheckKeyboardInputOnly() {
    return Input.anyKeyDown
    && !Input.GetMouseButtonDown(0)
    && !Input.GetMouseButtonDown(1)
    && !Input.GetMouseButtonDown(2);
  }

  /// <summary>
  /// Only a visible, focused window on an unlocked screen takes the keystroke. Input.inputString,
  /// read after the wait, still holds the characters typed this frame and is passed on so the first
  /// keystroke reaches the input line.
  /// </summary>
  private IEnumerator ReturnToCommand() {
    if (this.window.isVisible
    && this.window.hasFocus
    && !ScreenLocker.GetInstance().isScreenLocked) {
      yield return new WaitForEndOfFrame();
      this.terminal.ReturnToInput(Input.inputString);
    }
  }

  /// <summary>
  /// Called by the load bar when it finishes; the data argument is not read.
  /// </summary>
  public void OnTerminalLoaded(JSONNode data) {
    string line = string.Empty;

    // Intro Message
    this.terminal.InsertLog("\n" + this.welcomeMessage.Replace("%app_title%", this.appTitle).Replace("%app_version%", this.appVersion));

    foreach (string l in this.introMessage) {
      if (l.Contains("Example:")) {
        // Example: 'Example: dig /x' becomes 'Example: <color=#RRGGBB> dig /x', so everything
        // after the marker is drawn in the hint colour.
        line = l.Replace("Example:", "Example: <color=#" + this.hintColour + ">");
        this.terminal.InsertLog(line + "\n");
      }
      else {
        this.terminal.InsertLog(l + "\n");
      }
    }
    this.terminal.InsertLog(this.helpMessage);
    this.terminal.NewLine();

    // A pending autoLoadCommand runs once through ValidateCommand and is then cleared so it does
    // not run again; without one the terminal leaves processing mode here.
    if (this.autoLoadCommand != null) {
      this.terminal.ValidateCommand(this.autoLoadCommand.fullString);
      this.autoLoadCommand = null;
    }
    else {
      this.terminal.StopProcessing();
    }
  }

  /// <summary>
  /// With no argument and no unnamed switch, lists every registered command except help and the
  /// hidden ssh, whitechapel and cryptnet. Otherwise the named command's Help callback prints its
  /// text. Both paths end the command.
  /// </summary>
  public void Help(TerminalCommandRequest request) {
    if (request.arguments.Count == 0 && !request.switches.ContainsKey(string.Empty)) {
      // help
      this.terminal.InsertLog(TranslationController.GetInstance().GetTranslation("default_help_01"));
      this.terminal.InsertLog(TranslationController.GetInstance().GetTranslation("default_help_02") + "\n");

      foreach (KeyValuePair<string, TerminalCommand> pair in this.terminal.commands) {
        if (pair.Key != "help"
        && pair.Key != "ssh"
        && pair.Key != "whitechapel"
        && pair.Key != "cryptnet") {
          this.terminal.InsertLog("- " + pair.Key);
        }
      }
    }
    else {
      // help [command]
      string cmd;

      // An unnamed switch takes precedence over positional arguments; its first value is used as
      // the topic.
      if (request.switches.ContainsKey(string.Empty)) {
        cmd = request.switches[string.Empty][0];
      }
      else {
        cmd = request.arguments[0];
      }

      // Asking for help on 'help' itself, or on an unregistered name, falls through to the 'no
      // help topic' message with the name quoted.
      if (this.terminal.IsRegisteredCommand(cmd) && cmd != "help") {
        this.terminal.commands[cmd].Help.Invoke();
      }
      else {
        this.terminal.InsertLog(TranslationController.GetInstance().GetTranslation("no_help_topic") + " '" + cmd + "'.");
      }
    }

    this.terminal.NewLine();
    this.terminal.StopProcessing();
  }

  /// <summary>
  /// Handler for 'ssh': it does no work of its own and only ends the command so the prompt returns.
  /// </summary>
  public void SpecialMissionHivemind(TerminalCommandRequest request) {
    // Bring back into focus
    this.terminal.NewLine();
    this.terminal.StopProcessing();
  }

  /// <summary>
  /// Passes true to AppManager.ClearViewportApps; this handler writes nothing to the terminal.
  /// </summary>
  public void PurgeViewport(TerminalCommandRequest request) {
    AppManager.GetInstance().ClearViewportApps(true);
  }

  /// <summary>
  /// Fires the login request and ends the command at once; the response arrives later in
  /// WaitForCode or OnError, so the prompt is back before the video app opens.
  /// </summary>
  public void OpenVideoApp(TerminalCommandRequest request) {
    CellphoneAPIController.GetInstance().Request("/api/login", this.WaitForCode, this.OnError);
    this.terminal.NewLine();
    this.terminal.StopProcessing();
  }

  /// <summary>
  /// Launches the video app only when the success flag is true; otherwise the flag's raw value and
  /// the API URL go to analytics, with nothing printed to the terminal.
  /// </summary>
  public void WaitForCode(JSONNode data) {
    if(data["success"].AsBool) {
      AppManager.GetInstance().LaunchApp(AppManager.GetInstance().videoApp);
    }
    else {
      AnalyticsController.GetInstance().TrackError("API ERROR (" + data["success"].Value + "): " + CellphoneAPIController.GetInstance().apiUrl);
    }
  }

  public void OnError(string e) {
    AnalyticsController.GetInstance().TrackError("API ERROR (" + e + "): " + CellphoneAPIController.GetInstance().apiUrl);
  }

  public void HelpHelp() {
    this.terminal.InsertLog(TranslationController.GetInstance().GetTranslation("default_help_03"));
  }

  public void Exit(TerminalCommandRequest request) {
    this.QuitApp();
  }

  public void ExitHelp() {
    this.terminal.InsertLog("exit: close the terminal window.");
  }

  public void sshHelp() {
    this.terminal.InsertLog(" ");
  }

  public void PurgeHelp() {
    this.terminal.InsertLog("purge: Close all the windows in a workspace");
  }

  public void CryptnetHelp() {
    this.terminal.InsertLog("Cryptnet is a custom script. No help file is available");
  }

  /// <summary>
  /// Prints the message, then a tip line with the sample command in bold. With persist false the
  /// command ends here; with persist true the terminal stays processing, so the caller can keep
  /// writing and must end the command itself.
  /// </summary>
  public void ReportError(string s, string tip, bool persist = false) {
    this.terminal.InsertLog(s);
    this.terminal.InsertLog("\nTip: here is an exemple of how you can type the command: <b>" + tip + "</b>");

    if (!persist) {
      this.terminal.NewLine();
      this.terminal.StopProcessing();
    }
  }

  public void ReportInvalidParameter(string s, string tip, bool persist = false) {
    this.ReportError(TranslationController.GetInstance().GetTranslation("invalid_parameter") + " " + s, tip, persist);
  }

  /// <summary>
  /// Always ends the command, since it calls ReportError without persist.
  /// </summary>
  public void ReportMissingParameter(string s, string tip) {
    this.ReportError(TranslationController.GetInstance().GetTranslation("missing_parameter") + " " + s, tip);
  }

  /// <summary>
  /// Uses Uri.CheckHostName to classify the string. DNS names are split on dots: with isRoot,
  /// exactly two labels pass ('a.b' passes, 'a.b.c' fails); otherwise any name with at least one
  /// dot passes ('a' fails). Any IPv4 or IPv6 address passes, and every other kind returns false.
  /// </summary>
  public bool IsValidHostName(string s, bool isRoot = false) {
    System.UriHostNameType type = System.Uri.CheckHostName(s);

    if (type == System.UriHostNameType.Dns) {
      List<string> parts = new List<string>(s.Split('.'));

      if (isRoot) {
        if (parts.Count == 2) {
          return true;
        }
      }
      else {
        if (parts.Count > 1) {
          return true;
        }
      }
    }

    if (type == System.UriHostNameType.IPv4 || type == System.UriHostNameType.IPv6) {
      return true;
    }

    return false;
  }

  /// <summary>
  /// The Text of the inserted line is set to overflow horizontally, so the long dash string stays
  /// on one line rather than wrapping onto several.
  /// </summary>
  public void InsertSeparator() {
    // Form Content
    string dashes = "===========================================================================================================================================================================";

    this.terminal.InsertLog(dashes).GetComponent<Text>().horizontalOverflow = HorizontalWrapMode.Overflow;
  }

  /// <summary>
  /// Builds a row from the prefab, sized to the terminal's width, fills it with the columns and
  /// appends it to the log. Returns null and adds nothing when no row prefab is assigned. The
  /// overloads below repeat these steps.
  /// </summary>
  public TerminalRow InsertTableRow(List<string> cols) {
    if (this.terminalTableRow != null) {
      // Instantiate
      TerminalRow newRow = Instantiate(this.terminalTableRow);
      // GetLocalCorners fills the array bottom-left, top-left, top-right, bottom-right.
      Vector3[] corners = new Vector3[4];

      if (this.terminal != null) {
        this.terminal.GetComponent<RectTransform>().GetLocalCorners(corners);
      }

      // corners[3].x minus corners[0].x is the terminal's local width: for an 800-wide rect
      // centred on its pivot, -1 * (-400 - 400) = 800.
      newRow.maxWidth = -1f * (corners[0].x - corners[3].x);
      newRow.InsertContent(cols);

      // Insert
      this.terminal.InsertLog(newRow.transform);

      return newRow;
    }
    else {
      return null;
    }
  }

  /// <summary>
  /// Same as the one-argument form, but each cell is turned into a selectable read-only field one
  /// second later by delayInput.
  /// </summary>
  public TerminalRow InsertTableRow(List<string> cols, bool isAnswer) {
    if (this.terminalTableRow != null) {
      // Instantiate
      TerminalRow newRow = Instantiate(this.terminalTableRow);
      Vector3[] corners = new Vector3[4];

      if (this.terminal != null) {
        this.terminal.GetComponent<RectTransform>().GetLocalCorners(corners);
      }

      newRow.maxWidth = -1f * (corners[0].x - corners[3].x);
      newRow.InsertContent(cols);
      for (int i = 0; i < newRow.cells.Count; i++) {
        this.StartCoroutine(this.delayInput(newRow.cells[i].gameObject, newRow.cells[i].text));
      }

      // Insert
      this.terminal.InsertLog(newRow.transform);

      return newRow;
    }
    else {
      return null;
    }
  }

  /// <summary>
  /// Adds isDelay, passed to delayInput, which then widens cells that carry a LayoutElement to a
  /// minimum of 500.
  /// </summary>
  public TerminalRow InsertTableRow(List<string> cols, bool isAnswer, bool isDelay) {
    if (this.terminalTableRow != null) {
      // Instantiate
      TerminalRow newRow = Instantiate(this.terminalTableRow);
      Vector3[] corners = new Vector3[4];

      if (this.terminal != null) {
        this.terminal.GetComponent<RectTransform>().GetLocalCorners(corners);
      }

      newRow.maxWidth = -1f * (corners[0].x - corners[3].x);
      newRow.InsertContent(cols);
      for (int i = 0; i < newRow.cells.Count; i++) {
        this.StartCoroutine(this.delayInput(newRow.cells[i].gameObject, newRow.cells[i].text, isDelay));
      }

      // Insert
      this.terminal.InsertLog(newRow.transform);

      return newRow;
    }
    else {
      return null;
    }
  }

  /// <summary>
  /// Adds explicit column sizes, handed to TerminalRow.InsertContent together with the columns.
  /// </summary>
  public TerminalRow InsertTableRow(List<string> cols, bool isAnswer, bool isDelay, float[] sizes) {
    if (this.terminalTableRow != null) {
      // Instantiate
      TerminalRow newRow = Instantiate(this.terminalTableRow);
      Vector3[] corners = new Vector3[4];

      if (this.terminal != null) {
        this.terminal.GetComponent<RectTransform>().GetLocalCorners(corners);
      }

      newRow.maxWidth = -1f * (corners[0].x - corners[3].x);
      newRow.InsertContent(cols, sizes);
      for (int i = 0; i < newRow.cells.Count; i++) {
        this.StartCoroutine(this.delayInput(newRow.cells[i].gameObject, newRow.cells[i].text, isDelay));
      }

      // Insert
      this.terminal.InsertLog(newRow.transform);

      return newRow;
    }
    else {
      return null;
    }
  }

  /// <summary>
  /// After a one-second wait, wraps the cell's Text in a read-only InputField so its text can be
  /// selected, and adds a pointer-enter trigger that focuses this app's window.
  /// </summary>
  IEnumerator delayInput(GameObject txt, string l) {
    yield return new WaitForSeconds(1.0f);
    txt.AddComponent<InputField>();
    InputField f = txt.GetComponent<InputField>();

    txt.AddComponent<EventTrigger>();
    EventTrigger trigger = txt.GetComponent<EventTrigger>();

    EventTrigger.Entry entry = new EventTrigger.Entry();
    entry.eventID = EventTriggerType.PointerEnter;
    entry.callback = new EventTrigger.TriggerEvent();

    UnityEngine.Events.UnityAction<BaseEventData> l_callback = new UnityEngine.Events.UnityAction<BaseEventData>(this.SetFocusText);
    entry.callback.AddListener(l_callback);
    trigger.triggers.Add(entry);

    // The field stays disabled while it is wired to the existing Text and given its content, and
    // is enabled only once fully set up.
    f.enabled = false;
    f.selectionColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);

    f.textComponent = txt.GetComponent<Text>();
    // l was read from the cell when the coroutine was started, one second earlier.
    f.text = l;
    f.readOnly = true;
    f.enabled = true;
  }

  /// <summary>
  /// Same steps as the two-argument form, then optionally sets a minimum width on the cell.
  /// </summary>
  IEnumerator delayInput(GameObject txt, string l, bool delayTxt) {
    yield return new WaitForSeconds(1.0f);
    txt.AddComponent<InputField>();
    InputField f = txt.GetComponent<InputField>();

    txt.AddComponent<EventTrigger>();
    EventTrigger trigger = txt.GetComponent<EventTrigger>();

    EventTrigger.Entry entry = new EventTrigger.Entry();
    entry.eventID = EventTriggerType.PointerEnter;
    entry.callback = new EventTrigger.TriggerEvent();

    UnityEngine.Events.UnityAction<BaseEventData> l_callback = new UnityEngine.Events.UnityAction<BaseEventData>(this.SetFocusText);
    entry.callback.AddListener(l_callback);
    trigger.triggers.Add(entry);

    f.enabled = false;
    f.selectionColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);

    f.textComponent = txt.GetComponent<Text>();
    f.text = l;
    f.readOnly = true;
    f.enabled = true;

    // Both a LayoutElement on the cell and the flag are required; otherwise the width is left as
    // it is.
    if (txt.GetComponent<LayoutElement>() != null && delayTxt) {
      txt.GetComponent<LayoutElement>().minWidth = 500;
    }
  }

  /// <summary>
  /// Target of the pointer-enter trigger added in delayInput: hovering a table cell gives this
  /// window focus.
  /// </summary>
  public void SetFocusText(BaseEventData eventData) {
    this.window.SetFocus();
  }

  /// <summary>
  /// Shared failure callback for APIController requests: records the error with the endpoint
  /// reference, prints the translated network error and ends the command.
  /// </summary>
  public void OnAPIError(string e) {
    AnalyticsController.GetInstance().TrackNetworkError(e, APIController.GetInstance().endpointRef);
    this.terminal.InsertLog(TranslationController.GetInstance().GetTranslation("network_error"));
    this.terminal.NewLine();
    this.terminal.StopProcessing();
  }

  /// <summary>
  /// Builds a string of light and dark shade characters, each picked with even odds.
  /// </summary>
  public string GetRandomSeed(int nb = 10) {
    string str = string.Empty;

    for (int i = 0; i <= nb; i++) {
      str += (Random.Range(0.0f, 1.0f) < 0.5f) ? "░" : "▓";
    }

    return str;
  }

  /// <summary>
  /// Picks one of two messages with even odds; each is paired with its own OSAI speech index.
  /// </summary>
  public void Whitechapel(TerminalCommandRequest request) {
    if (Random.Range(0.0f, 1.0f) < 0.5f) {
      this.terminal.InsertLog("A duel of personalities...");
      this.terminal.InsertLog("That stretch all true realities...");
      OSAI.GetInstance().Speak(14);
    }
    else {
      this.terminal.InsertLog("They keep calling me...");
      OSAI.GetInstance().Speak(15);
    }

    this.terminal.NewLine();
    this.terminal.StopProcessing();
  }

  /// <summary>
  /// Unlike the other help callbacks, this one also adds a new line and leaves processing mode
  /// itself.
  /// </summary>
  public void WhitechapelHelp() {
    OSAI.GetInstance().Speak(13);
    this.terminal.InsertLog("I'm sorry Agent, I'm afraid I can't do that...");
    this.terminal.NewLine();
    this.terminal.StopProcessing();
  }
}
