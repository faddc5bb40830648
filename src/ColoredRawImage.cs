using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RawImage tinted with the theme's base colour (its own alpha kept). SpecialBtn skins only
/// buttons that hold one.
/// </summary>
public class ColoredRawImage : RawImage
{
	void Start()
	{
		GameController gc = GameController.GetInstance();
		if (gc != null)
			RefreshTheme(gc.theme);
	}

	public void RefreshTheme(Theme t)
	{
		if (t == null)
			return;
		Color c = t.baseColor;
		c.a = color.a;
		color = c;
	}
}
