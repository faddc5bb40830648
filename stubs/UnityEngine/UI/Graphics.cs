// Stand-in for Unity's UI graphics (Graphic, Text, Image, RawImage): they hold what they would draw; Text measures its text roughly.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Text : Graphic
	{
		static readonly Regex richTags = new Regex("</?(b|i|color|size|material|quad)(=[^>]*)?>");
		string value = "";

		public Text()
		{
			color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
		}

		public virtual string text
		{
			get => value;
			set => this.value = value ?? "";
		}

		public int fontSize { get; set; } = 14;
		public HorizontalWrapMode horizontalOverflow { get; set; }

		// A character is taken as 0.55 fontSize wide, a line as 1.2 fontSize high.
		float CharWidth => fontSize * 0.55f;
		string[] Lines => richTags.Replace(value, "").Split('\n');

		public float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in Lines)
					longest = Math.Max(longest, line.Length);
				return longest * CharWidth;
			}
		}

		// Wrapped text (the default) breaks its lines at the width of its rect.
		public float preferredHeight
		{
			get
			{
				float width = horizontalOverflow == HorizontalWrapMode.Wrap ? rectTransform.rect.width : 0f;
				int count = 0;
				foreach (string line in Lines)
					count += width > 0f ? Math.Max(1, (int)Math.Ceiling(line.Length * CharWidth / width)) : 1;
				return count * fontSize * 1.2f;
			}
		}
	}

	public class Image : Graphic
	{
		float fill = 1f;

		public Sprite sprite { get; set; }
		public bool preserveAspect { get; set; }

		public float fillAmount
		{
			get => fill;
			set => fill = Mathf.Clamp01(value);
		}

		public void SetNativeSize()
		{
			if (sprite != null)
				rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}
}
