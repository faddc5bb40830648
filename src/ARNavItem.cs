/*
 * Navigation icon that dims on hover and plays its optional AudioSource while inactive, and grows
 * and tints with the theme's base color when activated. Activate and Deactivate drive the visual
 * state, and RefreshTheme keeps the active tint in step with the theme.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ARNavItem : MonoBehaviour
{
	public CanvasGroup grp;

	public Pulse activePulse;

	public int viewId;
    
    public Image icon;

	public bool isActive;
    
    private Color colorNormal = Color.white;
    private Color colorActive = Color.white;

	// Use this for initialization
	void Start ()
    {

	}

	public void OnMouseOver()
	{
		// Active items ignore hover, so they stay at full opacity.
		if (!isActive) {
			DOTween.Kill(grp);
			grp.DOFade(0.6f, 0.2f);
			if (GetComponent<AudioSource>() != null) {
				GetComponent<AudioSource>().Play();
			}
		}
	}

	public void OnMouseLeave()
	{
		if (!isActive) {
			DOTween.Kill(grp);
			grp.DOFade(1f, 0.2f);
		}
	}

    public void Activate()
    {
        isActive = true;
        // Cancels any hover dim still fading before restoring full opacity.
        DOTween.Kill(grp);
        grp.DOFade(1f, 0.2f);
        DOTween.Kill(icon);
        icon.DOColor(colorActive, 0.2f);
        DOTween.Kill(icon.transform);
        icon.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.2f);
    }

    public void Deactivate()
    {
        isActive = false;
        DOTween.Kill(icon);
        icon.DOColor(colorNormal, 0.2f);
        DOTween.Kill(icon.transform);
        icon.transform.DOScale(Vector3.one, 0.2f);
    }

    public void RefreshTheme(Theme t)
    {
        colorActive = t.baseColor;
        if(isActive) {
            icon.color = colorActive;
        }
    }
}
