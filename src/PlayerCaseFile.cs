using System;
using System.Collections.Generic;

/// <summary>
/// What was collected for one case: a chapter UID or a hivemind zone address.
/// </summary>
[Serializable]
public class PlayerCaseFile
{
	public string caseId;
	public List<PlayerCaseFileCredentials> credentials = new List<PlayerCaseFileCredentials>();
	public List<PlayerCaseFileDocument> documents = new List<PlayerCaseFileDocument>();
	public List<PlayerCaseFileResource> resources = new List<PlayerCaseFileResource>();
}
