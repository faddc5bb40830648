using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Filters of an XKeyscore inventory list: one toggle per item class, plus an auto filter that
/// keeps only the items some record of the view's data uses.
/// </summary>
public class FilterPanel : MonoBehaviour
{
	[System.Serializable]
	public class Category
	{
		public string itemClass;
		public FilterBtn btn;
		public bool active = true;
	}

	public List<Category> categories;
	public bool autoFilter;
	public FilterBtn autoBtn;

	/// <summary>
	/// True when the item passes the auto filter: always while it is off, otherwise only for an
	/// item named by a record, as its pattern or in one of its entity sets.
	/// </summary>
	public bool IsAutoFiltered(string id)
	{
		JSONNode data = XkeyscoreView.GetInstance().data;
		if (!autoFilter || data == null)
		{
			return true;
		}

		foreach (JSONNode record in data["data"]["records"].AsArray)
		{
			if (record["pattern"].Value == id)
			{
				return true;
			}

			foreach (JSONNode set in record["entities"].AsArray)
			{
				foreach (JSONNode entity in set.AsArray)
				{
					if (entity.Value == id)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// A class without a toggle of its own is always shown.
	/// </summary>
	public bool IsCategoryActive(string itemClass)
	{
		foreach (Category c in categories)
		{
			if (c.itemClass == itemClass)
			{
				return c.active;
			}
		}

		return true;
	}

	public void ToggleCategory(int i)
	{
		if (i < categories.Count)
		{
			Category c = categories[i];
			c.active = !c.active;
			SetBtn(c.btn, c.active);
			Refresh();
		}
	}

	public void ToggleAutoFilter()
	{
		autoFilter = !autoFilter;
		SetBtn(autoBtn, autoFilter);
		Refresh();
	}

	void SetBtn(FilterBtn btn, bool on)
	{
		if (btn == null)
		{
			return;
		}

		if (on)
		{
			btn.Activate();
		}
		else
		{
			btn.Deactivate();
		}
	}

	// The searches fall back to the filters when their field is empty.
	void Refresh()
	{
		XkeyscoreView.GetInstance().SearchEntity();
		XkeyscoreView.GetInstance().SearchPattern();
	}
}
