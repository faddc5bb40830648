/*
 * Sets the caret width and color on the InputField of the same GameObject, then replaces that
 * color with the theme's base color.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpecialCaret : MonoBehaviour
{
	public int width;
	public Color color;

	private InputField input;

	void Start()
	{
		input = GetComponent<InputField>();
		input.caretWidth = width;
		input.caretColor = color;

		// RefreshTheme uses input, so it must not run before Start has assigned it.
		RefreshTheme(GameController.GetInstance().theme);
	}

	public void RefreshTheme(Theme t)
	{
		input.caretColor = t.baseColor;
	}
}
