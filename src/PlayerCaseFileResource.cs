using System;

/// <summary>
/// A resource a partner shared into a case file ("xkeyscore" item id or "vpn" network id in
/// value), waiting to be claimed.
/// </summary>
[Serializable]
public class PlayerCaseFileResource
{
	public string uid;
	public string type;
	public string value;
	public string title;
}
