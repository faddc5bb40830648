using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Catalog tile of the agent profile: icon, title, description and level of one PlayFab item.
/// Locked tiles are dimmed under a lock mark; an unlocked title tile can be chosen by a click.
/// </summary>
public class ProfileItem : MonoBehaviour
{
	public string id;
	public string iconURL;
	public string itemClass;
	public bool isLocked;
	public int level;

	public RawImage icon;
	public Texture itemIcon;
	public Text title;
	public Text description;
	public Text levelTxt;
	public GameObject lockIcon;
	public CanvasGroup chosenIconGrp;
	public Color lockedColor = new Color(1f, 1f, 1f, 0.25f);

	void Awake()
	{
		// A new tile is not the chosen title until AgentProfile marks it.
		chosenIconGrp.alpha = 0f;
	}

	/// <summary>
	/// The icon arrives later through MediaLoader; until then the tile shows no texture.
	/// </summary>
	public void SetIcon(string url)
	{
		iconURL = url;
		MediaLoader.GetInstance().GetImage(url, OnIconLoaded, null, false);
	}

	public void SetIcon(Texture2D tex)
	{
		itemIcon = tex;
		icon.texture = tex;
	}

	/// <summary>
	/// For the tiles of the unlock box: the granted item is shown unlocked.
	/// </summary>
	public void SetIconUnlock(string url)
	{
		SetIcon(url);
		Unlock();
	}

	void OnIconLoaded(Texture2D tex)
	{
		SetIcon(tex);
	}

	public void SetTitle(string t)
	{
		title.text = t;
	}

	public void SetDescription(string d)
	{
		description.text = d;
	}

	public void SetLevel(int l)
	{
		level = l;
		levelTxt.text = "LVL " + l.ToString();
	}

	public void SetItemClass(string c)
	{
		itemClass = c;
	}

	/// <summary>
	/// A locked tile cannot stay the chosen title, so its marker goes off too.
	/// </summary>
	public void Lock()
	{
		isLocked = true;
		lockIcon.SetActive(true);
		icon.color = lockedColor;
		chosenIconGrp.alpha = 0f;
	}

	public void Unlock()
	{
		isLocked = false;
		lockIcon.SetActive(false);
		icon.color = Color.white;
	}

	/// <summary>
	/// Click on the tile: only an owned (unlocked) title becomes the agent's title.
	/// </summary>
	public void OnClick()
	{
		if (!isLocked && itemClass == "Titles")
		{
			AgentProfile.GetInstance().ChooseAgentTitleAndIcon(this);
		}
	}
}
