/*
 * Tweens this object's scale to a given value, or back to one, over 0.2 seconds, and toggles its
 * active state. It is reached through a static instance set in Start.
 */
using UnityEngine;
using DG.Tweening;

public class EarthShadow : MonoBehaviour {

    private static EarthShadow instance;

    public static EarthShadow GetInstance()
    {
        return instance;
    }

    void Start()
    {
        instance = this;
    }

	public void AnimScale(Vector3 scale) {
        // Killing first lets a new target replace a scale tween that is still in progress.
        transform.DOKill();
        transform.DOScale(scale, 0.2f).SetEase(Ease.OutQuad);
    }

    public void ResetScale() {
        transform.DOKill();
        transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutQuad);
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
