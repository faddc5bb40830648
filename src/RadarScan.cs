/*
 * Plays a radar pulse that grows from zero to scale 40 in half a second with a sound, then snaps
 * back to zero scale.
 */
using UnityEngine;
using DG.Tweening;

public class RadarScan : MonoBehaviour
{

    public AudioSource audioSrc;
    private Vector3 startScale = new Vector3(0,0,0);
    private Vector3 endScale = new Vector3(40,40,0);

    void Start()
    {
        ResetScan();
    }

    public void Scan()
    {
        // Snapping to zero first makes a repeated Scan restart the pulse from nothing instead of
        // from mid-growth.
        ResetScan();
        transform.DOKill();
        transform.DOScale(endScale,0.5f).SetEase(Ease.Linear).OnComplete(ResetScan);
        audioSrc.Play();
        
       

    }

    public void ResetScan()
    {
        transform.localScale = startScale;
    }
}
