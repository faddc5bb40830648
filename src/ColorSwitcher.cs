using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Tweens the colour of the Graphic on its object.
/// </summary>
public class ColorSwitcher : MonoBehaviour
{
	public float duration = 0.2f;

	public void SwitchColor(Color c)
	{
		Graphic g = GetComponent<Graphic>();
		if (g != null)
		{
			g.DOKill();
			g.DOColor(c, duration);
		}
	}
}
