using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Record view for an intercepted email: sender, recipient, subject and body.
/// </summary>
public class XKeyscoreEmailTemplate : XKeyscoreRecordTemplate
{
	[Header("Email Settings")]
	public Text from;
	public Text to;
	public Text subject;
	public Text message;

	public void SetFrom(string s)
	{
		from.text = s;
	}

	public void SetTo(string s)
	{
		to.text = s;
	}

	public void SetSubject(string s)
	{
		subject.text = s;
	}

	public void SetMessage(string s)
	{
		message.text = s;
	}
}
