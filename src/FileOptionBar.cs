/*
 * File window title bar: it takes the theme's window color at start and shows a file name if its
 * label exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileOptionBar : MonoBehaviour
{
	public RawImage background;
	public Text fileName;

	void Start ()
	{
		RefreshTheme(GameController.GetInstance().theme);
	}

	public void RefreshTheme(Theme t)
	{
		background.color = t.windowColor;
	}

	public void SetFileName(string n)
	{
		if (fileName != null) {
			fileName.text = n;
		}
	}
}
