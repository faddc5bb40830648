/*
 * Tab button for one module in a menu; only one tab is meant to be active at a time. Hover dims an
 * inactive tab's group to half alpha, and leaving restores it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CobaltNavMenu : MonoBehaviour
{
	public CobaltMenuManager menuRef;
	public CanvasGroup bgGrp;
	public CanvasGroup grp;
	public RawImage icon;
	public RawImage bg;
	public Text title;
	public string titleRef;
	public CobaltModule moduleRef;
	public bool isActive;

	// Use this for initialization
	void Start()
    {
		if(isActive)
		{
			RefreshTheme(GameController.GetInstance().theme);
		}
		if(title != null)
		{
			titleRef = title.text;
		}
	}

	// Update is called once per frame
	void Update()
    {

	}

	public void OnOver()
	{
		if(!isActive)
		{
			grp.alpha = 0.5f;
		}
	}

	public void OnOut()
	{
		if(!isActive)
		{
			grp.alpha = 1;
		}
	}

	public void ActivateModule()
	{
		grp.alpha = 1;
		// Deactivates every tab in the menu, this one too, which whitens colours, dims backgrounds
		// and hides modules. isActive and the theme colour are therefore set after this call.
		menuRef.DeactivateMenu();
		moduleRef.ActivateModule();
		isActive = true;
		bgGrp.alpha = 1;

		RefreshTheme(GameController.GetInstance().theme);
	}

	public void DeactivateModule()
	{
		icon.color = Color.white;
		bg.color = Color.white;
		title.color = Color.white;
		isActive = false;
		bgGrp.alpha = 0.5f;
		moduleRef.DeactivateModule();
	}

	public void RefreshTheme(Theme t)
	{
		icon.color = t.baseColor;
		bg.color = t.baseColor;
		title.color = t.baseColor;
	}
}
