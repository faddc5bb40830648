/*
 * Each frame with scroll-wheel input makes the CanvasGroup non-interactive and click-through so
 * scrolling passes over its controls, and the next frame without scrolling restores both.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollDisable : MonoBehaviour 
{
	public CanvasGroup grp;

	// Update is called once per frame
	void Update () 
	{
		if(Input.GetAxis("Mouse ScrollWheel") != 0)
		{
			grp.interactable = false;
			grp.blocksRaycasts = false;
		}
		else
		{
			grp.interactable = true;
			grp.blocksRaycasts = true;
		}
	}
}
