using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Section heading in a phone list, such as "Inbox" or "Sent Mail".
/// </summary>
public class PhoneTitleRow : MonoBehaviour
{
	public Text title;

	public void SetTitle(string t)
	{
		title.text = t;
	}
}
