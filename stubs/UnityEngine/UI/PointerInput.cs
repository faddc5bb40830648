// Stand-in-only API for the start and tests: a player's click and typing on UI objects, routed as Unity's event system routes them.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public static class PointerInput
	{
		// Enter and exit go to the object and each parent; down, up and click to the first object up the
		// chain that handles them, and click only when that is the object that took the press.
		// Nothing happens on an inactive object or under a CanvasGroup that does not block raycasts.
		// Returns whether a handler ran (a non-interactable Selectable does not count).
		public static bool Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy || !UIScene.GroupsAllow(go, false))
				return false;
			EventSystem system = EventSystem.current;
			Vector3 mouse = Input.mousePosition;
			PointerEventData data = new PointerEventData(system) { position = new Vector2(mouse.x, mouse.y), clickCount = 1, pointerEnter = go };
			bool ran = false;
			for (Transform t = go.transform; t != null; t = t.parent)
				ran |= Send<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(data));
			if (Handler<Selectable>(go) != system.currentSelectedGameObject)
				system.SetSelectedGameObject(null);
			GameObject pressed = Handler<IPointerDownHandler>(go);
			ran |= Send<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
			GameObject clicked = Handler<IPointerClickHandler>(go);
			data.pointerPress = pressed != null ? pressed : clicked;
			ran |= Send<IPointerUpHandler>(Handler<IPointerUpHandler>(go), h => h.OnPointerUp(data));
			if (clicked != null && clicked == data.pointerPress)
				ran |= Send<IPointerClickHandler>(clicked, h => h.OnPointerClick(data));
			data.pointerPress = null;
			for (Transform t = go.transform; t != null; t = t.parent)
				ran |= Send<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(data));
			return ran;
		}

		// Focuses the field, selects its whole text and types the given text over it, one onValueChanged per key.
		public static bool Type(InputField field, string text)
		{
			if (field == null || !field.isActiveAndEnabled || !UIScene.GroupsAllow(field.gameObject, false) || !field.IsInteractable() || field.readOnly)
				return false;
			field.ActivateInputField();
			field.SelectAll();
			if (string.IsNullOrEmpty(text))
				field.Type('\b');
			foreach (char c in text ?? "")
				field.Type(c);
			return true;
		}

		static GameObject Handler<T>(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				foreach (T h in UIScene.Components<T>(t.gameObject))
					return t.gameObject;
			return null;
		}

		static bool Send<T>(GameObject go, Action<T> run)
		{
			bool ran = false;
			if (go == null)
				return false;
			foreach (T h in UIScene.Components<T>(go))
			{
				ran |= !(h is Selectable s) || s.IsInteractable();
				try { run(h); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return ran;
		}
	}
}

namespace UnityEngine.UI
{
	internal static class UIScene
	{
		// The components of go that are T and active and enabled (those events go to); never adds one.
		internal static List<T> Components<T>(GameObject go)
		{
			List<T> found = new List<T>();
			foreach (Component c in go.GetComponents<Component>())
				if (c is T t && (!(c is Behaviour b) || b.isActiveAndEnabled))
					found.Add(t);
			return found;
		}

		// False when an enabled CanvasGroup on go or above turns off interaction (or raycasts).
		internal static bool GroupsAllow(GameObject go, bool interaction)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
				foreach (CanvasGroup g in Components<CanvasGroup>(t.gameObject))
					if (!(interaction ? g.interactable : g.blocksRaycasts))
						return false;
			return true;
		}

		internal static GameObject NewChild(Component parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		// Every transform of the scene, depth first, roots in creation order.
		internal static IEnumerable<Transform> HierarchyOrder()
		{
			Stack<Transform> todo = new Stack<Transform>();
			foreach (GameObject root in Engine.Roots)
			{
				todo.Push(root.transform);
				while (todo.Count > 0)
				{
					Transform t = todo.Pop();
					yield return t;
					for (int i = t.childCount - 1; i >= 0; i--)
						todo.Push(t.GetChild(i));
				}
			}
		}
	}
}
