using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Cobalt Strike login panel: the user name it authenticates the hosts with.
/// </summary>
public class CobaltAuth : MonoBehaviour
{
	public Text usernameTxt;
}
