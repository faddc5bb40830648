// The start: `dotnet run --project play [script]` loads the main scene and reads driver commands from the
// script file, or from standard input.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		MainScene.Load();
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		new Driver(Console.Out).Run(input);
		MainScene.Unload();
		return 0;
	}
}
