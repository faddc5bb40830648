using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A workspace: its windows live in container and their thumbnails in thumbs. Clicking it shows
/// it; hovering it marks it as the drop target of a dragged window.
/// </summary>
public class Viewport : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
	public RectTransform container;
	public RectTransform thumbs;
	public bool isHovering;

	public List<AppWindow> GetWindows()
	{
		List<AppWindow> windows = new List<AppWindow>();
		for (int i = 0; i < container.childCount; i++)
		{
			AppWindow w = container.GetChild(i).GetComponent<AppWindow>();
			if (w != null)
			{
				windows.Add(w);
			}
		}
		return windows;
	}

	public void AddWindow(AppWindow w)
	{
		w.transform.SetParent(container, false);
		if (w.thumb != null)
		{
			w.thumb.transform.SetParent(thumbs, false);
		}
	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		isHovering = true;
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		isHovering = false;
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		AppManager.GetInstance().SelectViewport(this);
	}
}
