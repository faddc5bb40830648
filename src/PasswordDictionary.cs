using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A word list the password attack may use; a click selects or clears it.
/// </summary>
public class PasswordDictionary : MonoBehaviour
{
	public Toggle toggle;
	public Text title;
	public int size;

	public void OnClick()
	{
		title.color = toggle.isOn ? Color.white : Color.gray;
	}
}
