/// <summary>
/// Run with the parsed line; input stays locked until StopProcessing.
/// </summary>
public delegate void TerminalCommandExec(TerminalCommandRequest request);
