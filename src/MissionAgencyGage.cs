/*
 * Shows an agency's flag, icon and reputation, and animates its gauge to where the reputation
 * falls between min and max.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An agency's reputation gauge: the fill runs from min to max reputation.
/// </summary>
public class MissionAgencyGage : MonoBehaviour
{
	public Text title;
	public Text value;
	public Image icon;
	public Image flag;
	public Image gage;
	public SpriteDictionary icons;
	public SpriteDictionary flags;
	public float min;
	public float max;

	public void SetFlag(string country)
	{
		flag.sprite = flags.GetSprite(country);
	}

	public void SetIcon(string code)
	{
		icon.sprite = icons.GetSprite(code);
	}

	public void SetReputation(int rep, float delay)
	{
		value.text = rep.ToString();
		// With min 0 and max 100, rep 25 fills 0.25 and rep 150 clamps to 1; a max not above min
		// gives 0.
		float fill = max > min ? Mathf.Clamp01((rep - min) / (max - min)) : 0f;
		gage.DOKill();
		gage.fillAmount = 0f;
		gage.DOFillAmount(fill, 0.5f).SetDelay(delay).SetEase(Ease.OutQuad);
	}
}
