// Stand-in for Unity's selectable UI controls (Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar, ScrollRect): values, events and clicks; nothing drawn.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour, IPointerDownHandler
	{
		static readonly List<Selectable> enabledSelectables = new List<Selectable>();

		public bool interactable { get; set; } = true;

		protected virtual void OnEnable() => enabledSelectables.Add(this);
		protected virtual void OnDisable() => enabledSelectables.Remove(this);

		// Also false when an enabled CanvasGroup above is not interactable.
		public bool IsInteractable() => interactable && UIScene.GroupsAllow(gameObject, true);

		public virtual void Select() => EventSystem.current.SetSelectedGameObject(gameObject);

		public virtual void OnSelect(BaseEventData eventData)
		{
		}

		public virtual void OnDeselect(BaseEventData eventData)
		{
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (IsInteractable())
				EventSystem.current.SetSelectedGameObject(gameObject);
		}

		// With no laid-out positions, "below" is the next enabled, interactable Selectable in hierarchy order.
		public Selectable FindSelectableOnDown()
		{
			bool after = false;
			foreach (Transform t in UIScene.HierarchyOrder())
			{
				if (t == transform)
					after = true;
				else if (after)
					foreach (Selectable s in enabledSelectables)
						if (s != null && s.transform == t && s.isActiveAndEnabled && s.IsInteractable())
							return s;
			}
			return null;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled && IsInteractable())
				onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		ToggleGroup toggleGroup;

		// A toggle belongs to its group's list while it is active and enabled.
		public ToggleGroup group
		{
			get => toggleGroup;
			set
			{
				Leave();
				toggleGroup = value;
				Join();
				if (value != null && on && isActiveAndEnabled)
					value.NotifyToggleOn(this);
			}
		}

		void Join()
		{
			if (toggleGroup != null && isActiveAndEnabled && !toggleGroup.toggles.Contains(this))
				toggleGroup.toggles.Add(this);
		}

		void Leave()
		{
			if (toggleGroup != null)
				toggleGroup.toggles.Remove(this);
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			Join();
		}

		protected override void OnDisable()
		{
			Leave();
			base.OnDisable();
		}

		// In a group, turning one on turns the others off; the last one on stays on unless allowSwitchOff.
		public bool isOn
		{
			get => on;
			set
			{
				if (on == value)
					return;
				on = value;
				if (toggleGroup != null && isActiveAndEnabled && (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff)))
				{
					on = true;
					toggleGroup.NotifyToggleOn(this);
				}
				onValueChanged.Invoke(on);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left && isActiveAndEnabled && IsInteractable())
				isOn = !isOn;
		}
	}

	public class ToggleGroup : MonoBehaviour
	{
		[System.NonSerialized]
		internal readonly List<Toggle> toggles = new List<Toggle>();

		public bool allowSwitchOff { get; set; }

		public bool AnyTogglesOn() => toggles.Exists(t => t != null && t.isOn);

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in toggles.ToArray())
				if (t != toggle && t != null)
					t.isOn = false;
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		float min, max = 1f, current;

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float minValue
		{
			get => min;
			set { min = value; Set(current); }
		}

		public float maxValue
		{
			get => max;
			set { max = value; Set(current); }
		}

		public float value
		{
			get => current;
			set => Set(value);
		}

		void Set(float v)
		{
			v = Mathf.Clamp(v, min, max);
			if (v == current)
				return;
			current = v;
			onValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float>
		{
		}

		float current;
		RectTransform handle;

		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

		public float value
		{
			get => current;
			set
			{
				float v = Mathf.Clamp01(value);
				if (v == current)
					return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}

		// A scene's scrollbar has its handle: one is made on first use when none was set.
		public RectTransform handleRect
		{
			get => handle != null ? handle : (handle = (RectTransform)UIScene.NewChild(this, "Handle").transform);
			set => handle = value;
		}

		public void GraphicUpdateComplete()
		{
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		Scrollbar vertical;

		// A scene's scroll view has its scrollbar: one is made on first use when none was set.
		public Scrollbar verticalScrollbar
		{
			get => vertical != null ? vertical : (vertical = UIScene.NewChild(this, "Scrollbar Vertical").AddComponent<Scrollbar>());
			set => vertical = value;
		}
	}
}
