/*
 * Animates a hover button. The icon spins continuously, and on hover it grows in while the logo
 * shrinks away, with the reverse on leave. The incoming element waits 0.2 s so the outgoing one
 * shrinks first.
 */
using UnityEngine;
using DG.Tweening;

public class XKeyscoreResetBtn : MonoBehaviour
{
  public Transform icon;
  public Transform logo;

  public AudioSource audioSrc;

  Vector3 rot = Vector3.zero;

  void Start()
  {
    icon.localScale = Vector3.zero;
  }
  void Update()
  {
    // One degree per frame, so the spin speed depends on the frame rate.
    rot.z--;
    icon.localEulerAngles = rot;
  }


  public void OnMouseOver()
  {
    icon.DOKill();
    icon.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);

    logo.DOKill();
    logo.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack);

    audioSrc.Play();
  }

  public void OnMouseLeave()
  {
    icon.DOKill();
    icon.DOScale(Vector3.zero, 0.2f).SetEase(Ease.InBack);

    logo.DOKill();
    logo.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
  }
}
