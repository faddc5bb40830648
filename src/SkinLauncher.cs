/*
 * Selects this skin's theme by id through GameController, passing true.
 */
using UnityEngine;

public class SkinLauncher : MonoBehaviour {

    public Theme skin;

	public void LaunchSkin()
    {
        GameController.GetInstance().SelectTheme(skin.id, true);
    }

}
