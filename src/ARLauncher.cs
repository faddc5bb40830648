/*
 * Passes a view index to the shared AR controller's view toggle.
 */
using UnityEngine;

public class ARLauncher : MonoBehaviour
{
	public ARLauncher ()
	{
	}

    public void LaunchARView(int i)
    {
        ARController.GetInstance().ToggleView(i);
    }
}
