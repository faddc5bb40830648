/*
 * Drives one notification arrow. StartAnim fades it from 0.2 up to 1 and back after a delay, and
 * StopAnim fades it out.
 */
using UnityEngine;
using DG.Tweening;

public class PlayerNotificationArrow : MonoBehaviour
{
	public float speed = 0.4f;
		public CanvasGroup grp;

		void Start(){
				grp.alpha = 0;
		}

		public void StartAnim(float delay = 0){
			grp.DOKill ();
			grp.alpha = 0.2f;
				// Two Yoyo loops make one pulse up and down, so each StartAnim takes two times
				// speed after its delay.
				grp.DOFade (1, speed).SetLoops(2, LoopType.Yoyo).SetDelay(delay);
		}

		public void StopAnim(){
			grp.DOKill ();
			grp.DOFade (0, speed);
		}
}
