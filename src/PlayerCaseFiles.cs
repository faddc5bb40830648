using System;
using System.Collections.Generic;

/// <summary>
/// Every case file of the player, saved with the player's data under "AgentCaseFiles".
/// </summary>
[Serializable]
public class PlayerCaseFiles
{
	public List<PlayerCaseFile> caseFiles = new List<PlayerCaseFile>();
}
