using UnityEngine;
using UnityEngine.UI;

public abstract class CobaltModule : MonoBehaviour 
{
	public CobaltModuleManager managerRef;
	public bool isActive;
	public CanvasGroup grp;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	/// <summary>
	/// Alpha, interactable and raycast blocking change together, so a hidden module catches no
	/// clicks. isActive is not touched here.
	/// </summary>
	public void ActivateModule()
	{
		grp.alpha = 1;
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void DeactivateModule()
	{
		grp.alpha = 0;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
}
