/*
 * Animates a main and a secondary filled Image toward new fill amounts over half a second, tinting
 * the secondary one with the theme color.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBar : MonoBehaviour
{
	public float minVal;
	public float maxVal;
	public float val;
	public float altVal;

	public Image img;
	public Image alt;

	void Start()
	{
		RefreshTheme(GameController.GetInstance().theme);
	}

	public void SetValue(float v, float altV = 0)
	{
		val = v;
		altVal = altV;

		// Both values are used directly as fill amounts, so they belong in 0 to 1; DOKill lets a
		// new call replace an unfinished tween.
		img.DOKill();
		img.DOFillAmount(val, 0.5f).SetEase(Ease.InOutQuad);

		alt.DOKill();
		alt.DOFillAmount(altVal, 0.5f).SetEase(Ease.InOutQuad);
	}

	public void RefreshTheme(Theme t)
	{
		alt.color = t.baseColor;
	}
}
