/*
 * Base class for full-screen AR views: each starts hidden and fades its CanvasGroup in and out.
 * While visible, Escape closes it through the AR controller, and opening or closing hides or
 * reshows the Welcome screen when one exists.
 */
using UnityEngine;
using DG.Tweening;

public class ARView : MonoBehaviour
{
    [Header("Generic Settings")]
	public CanvasGroup grp;

	public bool isVisible;

	public virtual void Start ()
	{
        grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
	
	public virtual void Update ()
	{
		if (isVisible && Input.GetKeyDown(KeyCode.Escape)) {
			ARController.GetInstance().HideViews();
		}
	}

    public virtual void Open()
    {
        if(Welcome.GetInstance() != null) {
            Welcome.GetInstance().Hide();
        }
    }

    public virtual void Close(bool audio = false)
    {
        if(Welcome.GetInstance() != null) {
            Welcome.GetInstance().Show(0f);
        }
    }
    
    public virtual void FadeIn()
	{
		isVisible = true;
		DOTween.Kill(grp);
		grp.DOFade(1f, 0.5f);
		// Input is enabled at once, before the 0.5-second fade finishes.
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}
	
	public virtual void FadeOut()
	{
		isVisible = false;
		DOTween.Kill(grp);
		grp.DOFade(0f, 0.5f);
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}
}
