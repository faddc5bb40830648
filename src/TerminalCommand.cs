using System.Collections.Generic;

/// <summary>
/// A terminal command: what it runs, its help text, and the values Tab completes its argument
/// from.
/// </summary>
public class TerminalCommand
{
	public TerminalCommandExec Exec;
	public TerminalCommandHelp Help;
	public List<string> dictionary = new List<string>();

	public TerminalCommand(TerminalCommandExec exec, TerminalCommandHelp help)
	{
		Exec = exec;
		Help = help;
	}
}
