using UnityEngine;

/// <summary>
/// Sits on a window's root and moves the window to the viewport it is dropped on.
/// </summary>
public class WindowFrame : MonoBehaviour
{
	public void SwitchViewport(Viewport vp)
	{
		AppWindow w = GetComponentInParent<AppWindow>();
		if (w == null || vp == null || w.transform.parent == vp.container)
		{
			return;
		}

		vp.AddWindow(w);
		w.viewportId = AppManager.GetInstance().viewports.IndexOf(vp);
		// A window dropped on another workspace leaves the screen with it.
		if (vp != AppManager.GetInstance().activeViewport)
		{
			w.Hide();
		}
	}
}
