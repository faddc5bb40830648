/*
 * Fades a sprite's material colour between a hidden and a visible colour with half-second DOTween
 * tweens. The last component to run Start is exposed through a static accessor.
 */
using UnityEngine;
using DG.Tweening;

public class EarthHalo : MonoBehaviour {

    public Color hiddenColor;
    public Color visibleColor;
    public bool isVisible = false;

    private SpriteRenderer spriteRenderer;
    private static EarthHalo instance;

    public static EarthHalo GetInstance()
    {
        return instance;
    }

    void Start()
    {
        instance = this;
        spriteRenderer = GetComponent<SpriteRenderer>();
        spriteRenderer.material.color = hiddenColor;
    }

    public void SetColor(Color c) {
        visibleColor = c;

        // While hidden, only visibleColor is stored, so the new colour shows at the next FadeIn.
        // While visible, it is applied at once without a tween.
        if (isVisible) {
            spriteRenderer.material.color = visibleColor;
        }
    }

	public void FadeIn() {
        isVisible = true;
        // DOKill stops any running fade first, so a FadeOut issued mid-FadeIn continues from the
        // current colour instead of competing with it.
        spriteRenderer.material.DOKill();
        spriteRenderer.material.DOColor(visibleColor, 0.5f);
    }

    public void FadeOut() {
        isVisible = false;
        spriteRenderer.material.DOKill();
        spriteRenderer.material.DOColor(hiddenColor, 0.5f);
    }
}
