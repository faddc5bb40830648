using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the keyless-entry log: what was unlocked and when. PhoneAppKeyless fills both texts.
/// </summary>
public class KeylessLogEntry : MonoBehaviour
{
	public Text title;
	public Text time;
}
