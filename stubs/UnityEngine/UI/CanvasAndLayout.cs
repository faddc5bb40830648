// Stand-in for Unity's canvas and layout components (Canvas, CanvasGroup, CanvasScaler, LayoutElement, GridLayoutGroup): they hold values; nothing is laid out or drawn.
namespace UnityEngine
{
	public enum HorizontalWrapMode { Wrap, Overflow }

	public sealed class Canvas : Behaviour
	{
		public float scaleFactor { get; set; } = 1f;

		public static void ForceUpdateCanvases()
		{
		}
	}

	// Read by Selectable.IsInteractable and PointerInput.Click for the objects below it; a disabled group counts for nothing.
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}
}

namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
	}

	public class LayoutElement : MonoBehaviour
	{
		public virtual float minWidth { get; set; } = -1f;
		public virtual float minHeight { get; set; } = -1f;
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public void CalculateLayoutInputVertical()
		{
		}
	}
}
