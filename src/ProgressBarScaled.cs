/*
 * Shows two bars by tweening the x scale of two transforms over half a second, with y and z held
 * at 1; the secondary bar needs a RawImage for its theme color.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarScaled : MonoBehaviour
{
	public Transform bar;
	public Transform alt;
	
	void Start()
	{
		RefreshTheme(GameController.GetInstance().theme);
	}
	
	public void SetValue(float b, float a)
	{
		bar.DOKill();
		// A value of 0.25 shrinks the bar to a quarter of its width around its pivot.
		bar.DOScale(new Vector3(b, 1, 1), 0.5f).SetEase(Ease.InOutQuad);
		
		alt.DOKill();
		alt.DOScale(new Vector3(a, 1, 1), 0.5f).SetEase(Ease.InOutQuad);
	}
	
	public void RefreshTheme(Theme t)
	{
		alt.GetComponent<RawImage>().color = t.baseColor;
	}
}
