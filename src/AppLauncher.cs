using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Put on a desktop or nav icon: a click opens the app.
/// </summary>
public class AppLauncher : MonoBehaviour, IPointerClickHandler
{
	public App app;

	public void Launch()
	{
		AppManager.GetInstance().LaunchApp(app);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		Launch();
	}
}
