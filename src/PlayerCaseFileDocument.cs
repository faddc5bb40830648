using System;

/// <summary>
/// A document of a case file; fileType is "audio", "email", "image", "transcript" or "video".
/// </summary>
[Serializable]
public class PlayerCaseFileDocument
{
	public string uid;
	public string title;
	public string type;
	public string fileType;
	public string fileUrl;
	public bool isNew;
}
