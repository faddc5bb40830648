/*
 * Animates a nav-style button. Hover scales the frame to 1.1, fades it in, tints the RawImage with
 * hoverColor and plays a sound; leaving reverses this. Activate sets the active color and hides
 * the frame, and hover effects are ignored until Deactivate. Skinned buttons take their colors
 * from the current theme at Start and again whenever RefreshTheme is broadcast.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SpecialBtn : MonoBehaviour
{
	public GameObject frame;
	public float animSpeed = 0.2f;
	public Color normalColor;
	public Color hoverColor;
	public Color activeColor = Color.white;
	public AudioSource audioSrc;
	public bool isBtnActive = false;

	public bool skinned = false;
	public ColoredRawImage skinCheck;


    void Start()
    {
			// Overwrites any inspector value with the first child ColoredRawImage. If none is
			// found, RefreshTheme does nothing.
			skinCheck = GetComponentInChildren<ColoredRawImage>();

			frame.GetComponent<CanvasGroup> ().alpha = 0;
			frame.transform.localScale = new Vector3 (1, 1, 1);

			//init skin
            if (skinned)
				RefreshTheme (GameController.GetInstance ().theme);
    }


	public void Activate(){
		isBtnActive = true;
		frame.transform.DOKill ();
		frame.transform.DOScale (Vector3.one, animSpeed).SetEase (Ease.InBack);
		frame.GetComponent<CanvasGroup>().DOKill ();
		frame.GetComponent<CanvasGroup> ().DOFade (0, animSpeed);
		GetComponent<RawImage> ().DOKill ();
		GetComponent<RawImage> ().DOColor (activeColor, animSpeed);
	}

	public void Deactivate(){
		isBtnActive = false;
		GetComponent<RawImage> ().DOKill ();
		GetComponent<RawImage> ().DOColor (normalColor, animSpeed);
	}

	public void OnMouseOver(){
		// Active buttons keep their active look while the pointer moves over them.
		if(!isBtnActive){
			frame.transform.DOKill ();
			frame.transform.DOScale (new Vector3(1.1f, 1.1f, 1.1f), animSpeed).SetEase (Ease.OutBack);
			frame.GetComponent<CanvasGroup>().DOKill ();
			frame.GetComponent<CanvasGroup> ().DOFade (1, animSpeed);
			GetComponent<RawImage> ().DOKill ();
			GetComponent<RawImage> ().DOColor (hoverColor, animSpeed);
			audioSrc.Play ();
		}
	}

	public void OnMouseLeave(){
		if(!isBtnActive){
		frame.transform.DOKill ();
			frame.transform.DOScale (Vector3.one, animSpeed).SetEase (Ease.InBack);
			frame.GetComponent<CanvasGroup>().DOKill ();
			frame.GetComponent<CanvasGroup> ().DOFade (0, animSpeed);
			GetComponent<RawImage> ().DOKill ();
			GetComponent<RawImage> ().DOColor (normalColor, animSpeed);
		}
	}

	public void NavigateTo(string url){
		Application.OpenURL (url);
	}

	public void RefreshTheme(Theme t){
		if (skinCheck != null) {
			// Keeps the alpha of activeColor. For example, with an alpha of 0.5 the RGB comes from
			// baseColor and the alpha stays 0.5.
			float a = activeColor.a;
			//base color
			if (t != null) {
				activeColor = t.baseColor;
				activeColor.a = a;
			}
			//alt color
			if (skinned) {
				// The normal state is the theme's alt color at 0.8 alpha; hover is the same color
				// at 0.2 alpha.
				normalColor = t.altColor;
				normalColor.a = 0.8f;

				hoverColor = t.altColor;
				hoverColor.a = 0.2f;
			}

			GetComponent<RawImage> ().color = normalColor;
		}
	}
}
