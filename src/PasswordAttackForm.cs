using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

/// <summary>
/// The password attack's settings: the word lists and the PRINCE rows (facts about the target).
/// The attack's strength grows with the lists chosen and the rows proven right against the
/// target's data.
/// </summary>
public class PasswordAttackForm : MonoBehaviour
{
	public JSONNode data;
	public List<PasswordDictionary> dictionaries = new List<PasswordDictionary>();
	public List<PrinceConfigRow> princeBasic = new List<PrinceConfigRow>();
	public List<PrinceConfigRow> princeAdvanced = new List<PrinceConfigRow>();
	public CanvasGroup princeGrp;
	public Text strengthTxt;
	public float strength;

	public void OnDictionaryChange()
	{
		int words = 0;
		foreach (PasswordDictionary d in dictionaries)
		{
			if (d.toggle.isOn)
			{
				words += d.size;
			}
		}
		int rows = 0;
		foreach (PrinceConfigRow r in AllRows())
		{
			if (r.isValid)
			{
				rows++;
			}
		}
		int total = princeBasic.Count + princeAdvanced.Count;
		strength = (words > 0 ? 0.2f : 0f) + (total > 0 ? 0.8f * rows / total : 0f);
		strengthTxt.text = Mathf.RoundToInt(strength * 100f) + "%";
	}

	// A keyword line proven by one row can't prove another.
	public bool IsKeywordUsed(int keywordIndex, PrinceConfigRow row)
	{
		foreach (PrinceConfigRow r in princeAdvanced)
		{
			if (r != row && r.keywordIndex == keywordIndex)
			{
				return true;
			}
		}
		return false;
	}

	public void ShowPrince()
	{
		princeGrp.alpha = 1f;
		princeGrp.interactable = true;
		princeGrp.blocksRaycasts = true;
	}

	public bool IsComplete()
	{
		return strength >= 1f;
	}

	private IEnumerable<PrinceConfigRow> AllRows()
	{
		foreach (PrinceConfigRow r in princeBasic)
		{
			yield return r;
		}
		foreach (PrinceConfigRow r in princeAdvanced)
		{
			yield return r;
		}
	}
}
