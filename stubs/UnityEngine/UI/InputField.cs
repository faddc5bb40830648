// Stand-in for Unity's InputField: a single-line field that takes Input.inputString while focused and ends editing on Return.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class InputField : Selectable, IPointerClickHandler
	{
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		public class SubmitEvent : UnityEvent<string>
		{
		}

		string value = "";
		[System.NonSerialized]
		bool focused, allSelected;
		[System.NonSerialized]
		int focusFrame = -1;

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public Text textComponent { get; set; }
		public bool readOnly { get; set; }
		public int caretWidth { get; set; } = 1;
		public Color caretColor { get; set; } = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
		public Color selectionColor { get; set; } = new Color(168f / 255f, 206f / 255f, 1f, 192f / 255f);
		public bool isFocused => focused;

		// Setting a different text fires onValueChanged and shows it in textComponent.
		public string text
		{
			get => value;
			set
			{
				string v = value ?? "";
				if (v == this.value)
					return;
				this.value = v;
				if (textComponent != null)
					textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}

		// Focusing selects the whole text, as Unity's field does: the first key typed replaces it.
		public void ActivateInputField()
		{
			if (!isActiveAndEnabled || !IsInteractable())
				return;
			if (!focused)
			{
				focused = true;
				allSelected = value.Length > 0;
				focusFrame = Time.frameCount;
			}
			EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public void DeactivateInputField()
		{
			if (!focused)
				return;
			focused = false;
			allSelected = false;
			onEndEdit.Invoke(value);
		}

		// Without shift the selection collapses at the end; with it, a whole-text selection stays whole.
		public void MoveTextEnd(bool shift)
		{
			if (!shift)
				allSelected = false;
		}

		public override void OnSelect(BaseEventData eventData) => ActivateInputField();
		public override void OnDeselect(BaseEventData eventData) => DeactivateInputField();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button == PointerEventData.InputButton.Left)
				ActivateInputField();
		}

		protected override void OnDisable()
		{
			focused = false;
			base.OnDisable();
		}

		// Keys go in from the frame after focusing, after the game's Update has seen them.
		void LateUpdate()
		{
			if (!focused || focusFrame == Time.frameCount)
				return;
			foreach (char c in Input.inputString)
				Type(c);
			if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
				DeactivateInputField();
		}

		// One key typed: a character is added at the end, '\b' removes the last one; control characters are ignored.
		internal void Type(char c)
		{
			if (readOnly || (c < ' ' && c != '\b') || c == '\u007f')
				return;
			if (c == '\b')
				text = allSelected ? "" : value.Substring(0, System.Math.Max(0, value.Length - 1));
			else
				text = (allSelected ? "" : value) + c;
			allSelected = false;
		}

		internal void SelectAll() => allSelected = value.Length > 0;
	}
}
