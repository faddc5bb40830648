/*
 * A UI marker that is faded through its CanvasGroup and moved or scaled with tweens. Each method
 * kills any running tween on its target before starting a new one, so repeated calls do not stack.
 */
using UnityEngine;
using DG.Tweening;

public class SatelliteTrackerMarker : MonoBehaviour
{
    public CanvasGroup grp;

    Vector3 startScale = new Vector3(0, 0, 0);
    Vector3 endScale = new Vector3(1, 1, 1);

    // Start is called before the first frame update
    void Start()
    {
        grp.alpha = 0f;
    }

    public void SetPos(Vector2 pos)
    {
        DOTween.Kill(GetComponent<RectTransform>());
        GetComponent<RectTransform>().DOAnchorPos(pos, 1f).SetEase(Ease.InOutQuad);
    }

    public void Pop(float delay = 0f)
    {
        // Each pop starts again from zero scale, and the OutBack ease overshoots past full size
        // before it settles at 1.
        transform.localScale = startScale;
        DOTween.Kill(transform);
        transform.DOScale(endScale, 0.4f).SetEase(Ease.OutBack).SetDelay(delay);
    }

    public void FadeIn()
    {
        DOTween.Kill(grp);
        grp.DOFade(1f, 0.2f);
    }

    public void FadeOut()
    {
        DOTween.Kill(grp);
        // Three 0.05 s yoyo loops give a short flicker that ends at alpha 0. ResetMarker then puts
        // the marker back at the anchor origin.
        grp.DOFade(0f, 0.05f).SetLoops(3, LoopType.Yoyo).OnComplete(ResetMarker);        
    }

    public void ResetMarker()
    {
        GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
}
