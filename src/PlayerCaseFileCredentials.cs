using System;

/// <summary>
/// A credentials entry of a case file; type is "phone", "filebrowser" or "password".
/// </summary>
[Serializable]
public class PlayerCaseFileCredentials
{
	public string uid;
	public string type;
	public string targetName;
	public string targetPicture;
	public string mac;
	public string vendor;
	public string username;
	public string password;
	public string url;
	public string proxy;
	public bool isNew;
}
