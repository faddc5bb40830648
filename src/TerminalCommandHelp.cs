/// <summary>
/// Parameterless help action stored beside Exec in each TerminalCommand.
/// </summary>
public delegate void TerminalCommandHelp();
