using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CobaltMenuManager : MonoBehaviour
{
	public List<CobaltNavMenu> navMenus = new List<CobaltNavMenu>();

	// Use this for initialization
	void Start () 
    {
		
	}

	// Update is called once per frame
	void Update () 
    {
		
	}

	/// <summary>
	/// Resets every entry, including the one about to be activated, so callers must activate their
	/// own entry after this call.
	/// </summary>
	public void DeactivateMenu()
	{
		foreach(CobaltNavMenu menu in navMenus)
		{
			menu.DeactivateModule();
		}
	}
}
