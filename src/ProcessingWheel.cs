/*
 * Spins a UI wheel every frame and fades it in or out through a CanvasGroup. A request for the
 * state it is already in is ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ProcessingWheel : MonoBehaviour
{

    public CanvasGroup grp;
    private bool isVisible;
    private Vector3 rot = new Vector3(0,0,0);
    public float rotationSpeed = 2;

    void Start()
    {
        grp.alpha = 0;
        isVisible = false;
    }

    void Update()
    {
        // The rotation is a fixed amount per frame, so spin speed follows the frame rate. A value
        // of 2 at 60 fps gives 120 degrees per second.
        rot.z -= rotationSpeed;
        transform.localEulerAngles = rot;
    }

    public void FadeIn()
    {
        if(!isVisible)
        {
            isVisible = true;
            // Killing the running fade stops an opposite fade from fighting this one.
            grp.DOKill();
            grp.DOFade(1,0.2f);
        }
    }

    public void FadeOut()
    {
        if(isVisible)
        {
            isVisible = false;
            grp.DOKill();
            grp.DOFade(0,0.2f);
        }
    }

    public void RefreshTheme(Theme t)
    {
        GetComponent<Image>().color = t.baseColor;
    }
}
