/*
 * Animates a UI line in and out with DOTween. Draw grows the line to full scale and fades it in.
 * Undraw squeezes its width to zero, fades it out and then destroys it through Kill.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LineObject : MonoBehaviour
{
    public GameObject pointA;

    public GameObject pointB;

    public void Draw(float animSpeed, float delay = 0f)
    {
        // Killing existing tweens first lets a new animation replace one that is still running.
        DOTween.Kill(transform);
        transform.DOScale(new Vector3(1f, 1f, 1f), animSpeed).SetDelay(delay).SetEase(Ease.InOutQuint);
        DOTween.Kill(GetComponent<CanvasGroup>());
        GetComponent<CanvasGroup>().DOFade(1f, animSpeed).SetDelay(delay).SetEase(Ease.Linear);
    }

    public void Undraw(float animSpeed, float delay = 0f)
    {
        DOTween.Kill(transform);
        transform.DOScale(new Vector3(0f, 1f, 1f), animSpeed).SetDelay(delay).SetEase(Ease.InOutQuint);
        DOTween.Kill(GetComponent<CanvasGroup>());
        GetComponent<CanvasGroup>().DOFade(0f, animSpeed).SetDelay(delay).SetEase(Ease.Linear).OnComplete(Kill);
    }

    public void SetColor(Color c)
    {
        DOTween.Kill(GetComponent<RawImage>());
        GetComponent<RawImage>().DOColor(c, 0.4f);
    }

    /// <summary>
    /// Tweens on the transform, CanvasGroup and RawImage are stopped before destruction so none
    /// keep running on a destroyed object.
    /// </summary>
    public void Kill()
    {
        DOTween.Kill(transform);
        DOTween.Kill(GetComponent<CanvasGroup>());
        DOTween.Kill(GetComponent<RawImage>());
        Destroy(gameObject);
    }
}
