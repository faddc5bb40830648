/*
 * Forwards a navigation reset to the AR controller's HideViews call.
 */
using UnityEngine;

public class ARNavReset : MonoBehaviour
{
	public ARNavReset ()
	{
	}

    public void ResetNav()
    {
        ARController.GetInstance().HideViews();
    }
}
