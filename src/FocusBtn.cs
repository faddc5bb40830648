/*
 * Hover button that tints its icon and ring with the theme's base color, pops the icon to 1.1
 * scale and plays a sound, then returns both to white on leave.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Hypertext;

public class FocusBtn : MonoBehaviour
{
    public RawImage icon;
    public RawImage circle;
    public AudioSource audioSrc;

    public Color colorActive = Color.white;

    void Start()
    {
        RefreshTheme(GameController.GetInstance().theme);
    }

    public void OnMouseOver()
    {
        // Each property's running tween is killed first, so rapid hover changes don't fight over
        // the same value.
        DOTween.Kill(icon);
        icon.DOColor(colorActive, 0.2f);
        DOTween.Kill(icon.transform);
        icon.transform.DOScale(new Vector3(1.1f,1.1f,1.1f) , 0.2f).SetEase(Ease.OutBack);
        DOTween.Kill(circle);
        circle.DOColor(colorActive, 0.2f);
        audioSrc.Play();
    }

    public void OnMouseLeave()
    {
        DOTween.Kill(icon);
        icon.DOColor(Color.white, 0.2f);
        DOTween.Kill(icon.transform);
        icon.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InBack);
        DOTween.Kill(circle);
        circle.DOColor(Color.white, 0.2f);
    }

    public void RefreshTheme(Theme t)
    {
        colorActive = t.baseColor;
    }
}
