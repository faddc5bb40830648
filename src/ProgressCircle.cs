/*
 * Animates a circular fill and an optional secondary fill toward values normalised by max plus an
 * offset, and writes one of the two values as text between prefix and suffix.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ProgressCircle : MonoBehaviour
{
	public float min;
	public float max;
	public float offset;
	public float val;
	public float altVal;
	public string prefix;
	public string suffix;
	
	public bool isAltMain;
	public bool colorMain;
	public bool colorBan;
	public bool playOnStart;

	public Image img;
	public Image alt;
	public Text txtValue;

	void Start()
	{
		RefreshTheme(GameController.GetInstance().theme);

		if(playOnStart)
		{
			SetValue(val, 0);
		}
	}

	/// <summary>
	/// Unity also calls a method named Reset in the editor when the component is added or reset.
	/// </summary>
	public void Reset()
	{
		img.fillAmount = 0;
		alt.fillAmount = 0;
	}

	public void SetValue(float v, float a = 0f, int rnd = 0)
	{
		val = v;
		altVal = a;

		float value = isAltMain ? a : v;
	
		// rnd is the number of decimals: 42.567 shows as 43 with rnd 0 and as 42.57 with rnd 2.
		string formattedValue = value.ToString("F"+rnd);
		
		if(txtValue != null)
		{
			txtValue.text = prefix + formattedValue + suffix;
		}

		// max is overwritten with 100 when it is below 100, so every later call also normalises
		// against 100.
		if(max < 100)
		{
			v = v * 100 / max;
			max = 100;
		}

		// Example: offset 10, val 40 and max 100 give 50/110, about 0.45.
		float norm = (offset + val) / (max + offset);

		// Without this, a zero value with offset 10 would still fill 10/110 of the circle.
		if(val == 0)
		{
			norm = 0;
		}

		float normAlt = (offset + altVal) / (max + offset);

		if(altVal == 0)
		{
			normAlt = 0;
		}

		img.DOKill();
		img.DOFillAmount(norm, 0.5f).SetEase(Ease.InOutQuad);

		if(alt != null)
		{
			alt.DOKill();
			alt.DOFillAmount(normAlt, 0.5f).SetEase(Ease.InOutQuad);
		}
	}

	/// <summary>
	/// Only the text changes; the fills are left as they are, and txtValue must be set.
	/// </summary>
	public void SetValue(string v)
	{
		txtValue.text = prefix + v + suffix;
	}

	public void RefreshTheme(Theme t)
	{
		if(alt != null) alt.color = t.baseColor;

		if(colorMain) img.color = t.baseColor;
		// Checked after colorMain, so with both flags set the error color wins.
		if(colorBan) img.color = t.errorColor;

		if(txtValue != null) txtValue.color = t.baseColor;
	}
}
