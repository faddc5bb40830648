using UnityEngine;

/// <summary>
/// Follows the mouse while an XKeyscore entity is dragged; the view reads the item on drop.
/// </summary>
public class DragHandle : MonoBehaviour
{
	public bool isVisible;

	// Set when a drag starts, not in the scene.
	[System.NonSerialized]
	public XKeyscoreEntity item;

	void Start()
	{
		CanvasGroup grp = GetComponent<CanvasGroup>();
		// The handle never takes the pointer, so the graph under it still sees the hover and drop.
		grp.blocksRaycasts = false;
		grp.alpha = isVisible ? 1f : 0f;
	}

	void Update()
	{
		if (isVisible)
		{
			transform.position = Input.mousePosition;
		}
	}

	public void Show(XKeyscoreEntity i)
	{
		item = i;
		isVisible = true;
		transform.position = Input.mousePosition;
		GetComponent<CanvasGroup>().alpha = 1f;
	}

	public void Hide()
	{
		isVisible = false;
		GetComponent<CanvasGroup>().alpha = 0f;
	}
}
