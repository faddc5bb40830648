// Stand-in for the SFB native file dialog: it answers the paths queued by the start's `file` command, or none.
using System.Collections.Generic;

namespace SFB
{
	public static class StandaloneFileBrowser
	{
		public static readonly Queue<string> Answers = new Queue<string>();

		public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect)
		{
			return Answers.Count > 0 ? new[] { Answers.Dequeue() } : new string[0];
		}
	}
}
