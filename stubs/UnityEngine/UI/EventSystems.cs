// Stand-in for UnityEngine.EventSystems (EventSystem, event data, pointer handler interfaces, EventTrigger): selection and pointer events, fed by PointerInput.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler
	{
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		public Vector2 position { get; set; }
		public InputButton button { get; set; }
		public int clickCount { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
	}

	public class EventSystem : MonoBehaviour
	{
		static EventSystem scene;
		GameObject selected;

		// The scene's EventSystem, made when there is none.
		public static EventSystem current
		{
			get
			{
				if (scene == null)
					scene = FindObjectOfType<EventSystem>();
				// Unity gives null when the scene has no EventSystem; this stub makes a new object
				// instead.
				if (scene == null)
					scene = new GameObject("EventSystem").AddComponent<EventSystem>();
				return scene;
			}
		}

		public GameObject currentSelectedGameObject => selected;

		// The old selection's Selectables get OnDeselect, the new one's OnSelect.
		public void SetSelectedGameObject(GameObject go)
		{
			if (selected == go)
				return;
			GameObject old = selected;
			selected = go;
			BaseEventData data = new BaseEventData(this);
			// Only Selectable components get the deselect and select calls here, while Unity sends
			// them to every component that handles those events.
			if (old != null)
				foreach (Selectable s in UIScene.Components<Selectable>(old))
					s.OnDeselect(data);
			if (go != null && selected == go)
				foreach (Selectable s in UIScene.Components<Selectable>(go))
					s.OnSelect(data);
		}
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick }

	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		List<Entry> entries;

		public List<Entry> triggers
		{
			get => entries ?? (entries = new List<Entry>());
			set => entries = value;
		}

		void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (Entry e in triggers.ToArray())
				if (e.eventID == id && e.callback != null)
					e.callback.Invoke(eventData);
		}

		public virtual void OnPointerEnter(PointerEventData eventData) => Execute(EventTriggerType.PointerEnter, eventData);
		public virtual void OnPointerExit(PointerEventData eventData) => Execute(EventTriggerType.PointerExit, eventData);
		public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);
		public virtual void OnPointerUp(PointerEventData eventData) => Execute(EventTriggerType.PointerUp, eventData);
		public virtual void OnPointerClick(PointerEventData eventData) => Execute(EventTriggerType.PointerClick, eventData);
	}
}
