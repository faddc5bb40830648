using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Gauge of the XKeyscore view (server slots, CPU, inventory counts): a bar filled to val over
/// max and a "val/max" label.
/// </summary>
public class XKeyscoreGage : MonoBehaviour
{
	public Image fill;
	public Text label;
	public int val;
	public int max;

	public void SetValue(int v)
	{
		val = v;

		// A value past max (CPU over budget) shows a full bar.
		float amount = max > 0 ? Mathf.Clamp01((float) val / max) : 0f;
		fill.DOKill();
		fill.DOFillAmount(amount, 0.4f).SetEase(Ease.OutQuad);
		label.text = val + "/" + max;
	}

	public int GetValue()
	{
		return val;
	}
}
