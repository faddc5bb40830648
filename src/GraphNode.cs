using UnityEngine;
using DG.Tweening;

/// <summary>
/// Draggable node of the XKeyscore graph. Left alone, it drifts back into the ring between
/// minRange and maxRange around its center of gravity (the graph, or the node it belongs to).
/// </summary>
public class GraphNode : MonoBehaviour
{
	[Header("Graph Node")]
	public Transform centerOfGravity;
	public int nodeId;
	public bool dragging;
	public float minRange = 100f;
	public float maxRange = 200f;
	public float gravity = 4f;

	protected bool killed;
	private Vector2 dragOffset;

	public virtual void Start()
	{
		transform.localScale = Vector3.zero;
		transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);
	}

	void Update()
	{
		if (killed || dragging || centerOfGravity == null)
		{
			return;
		}

		RectTransform rect = GetComponent<RectTransform>();
		Vector2 center = GetCenter();
		Vector2 offset = rect.anchoredPosition - center;
		float distance = offset.magnitude;

		Vector2 target;
		if (distance > maxRange)
		{
			target = center + offset.normalized * maxRange;
		}
		else if (distance < minRange)
		{
			// A node sitting on its center is pushed out to the right.
			Vector2 dir = distance > 0.01f ? offset.normalized : Vector2.right;
			target = center + dir * minRange;
		}
		else
		{
			return;
		}

		rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, target, Time.deltaTime * gravity);
	}

	/// <summary>
	/// The center in this node's own space: the origin when the center is the node's parent (the
	/// graph), otherwise the position of the sibling node it belongs to.
	/// </summary>
	protected Vector2 GetCenter()
	{
		if (centerOfGravity == transform.parent)
		{
			return Vector2.zero;
		}
		return centerOfGravity.GetComponent<RectTransform>().anchoredPosition;
	}

	public virtual void Kill()
	{
		if (killed)
		{
			return;
		}

		killed = true;
		dragging = false;
		transform.DOKill();
		transform.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack).OnComplete(Remove);
	}

	void Remove()
	{
		if (this != null)
		{
			Destroy(gameObject);
		}
	}

	public void OnDragStart()
	{
		if (killed)
		{
			return;
		}

		dragging = true;
		transform.SetAsLastSibling();
		dragOffset = GetComponent<RectTransform>().anchoredPosition - MousePosition();
	}

	public virtual void OnDrag()
	{
		if (dragging)
		{
			GetComponent<RectTransform>().anchoredPosition = MousePosition() + dragOffset;
		}
	}

	public void OnDragEnd()
	{
		dragging = false;
	}

	/// <summary>
	/// The mouse in UI units: from the screen centre, scaled to the 2560-wide reference, as the
	/// windows are dragged.
	/// </summary>
	Vector2 MousePosition()
	{
		Vector2 pos = Input.mousePosition;
		pos.x -= Screen.width / 2f;
		pos.y -= Screen.height / 2f;
		return pos * (2560f / Screen.width);
	}
}
