/*
 * Shows a friend's name and presence: the name lives directly in the name label, and a numeric
 * status is mapped to a readable label.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendStatus : MonoBehaviour
{
	public Text nameLabel;
	public Text statusLabel;

	[HideInInspector]
	public string friendID { set { nameLabel.text = value; } get { return nameLabel.text; } }

	public void OnFriendStatusUpdate(int status)
	{
		string statusMsg = null;
		// Only codes 1 to 6 have their own text; 0, negative or any unknown code falls through to
		// "Offline".
		switch (status)
		{
			case 1:
				statusMsg = "Invisible";
				break;
			case 2:
				statusMsg = "Online";
				break;
			case 3:
				statusMsg = "Away";
				break;
			case 4:
				statusMsg = "Do not disturb";
				break;
			case 5:
				statusMsg = "Looking for group";
				break;
            case 6:
                statusMsg = "In game";
                break;
            default:
				statusMsg = "Offline";
				break;
		}
		statusLabel.text = statusMsg;
	}
}
