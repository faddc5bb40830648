/*
 * Shows a single notification toast for newly received items, reached as a singleton. SetInfo
 * resets the toast, fills in sender, type text and icon, then calls AnimIn. AnimIn expands the
 * panel, hides the VirtualLocation panel and starts a looping arrow pulse. Update counts how long
 * the toast has been open and calls AnimOut once autoCollapseDelay is exceeded. AnimOut collapses
 * the panel, stops the arrows and shows VirtualLocation again after 0.9 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PlayerNotification : MonoBehaviour
{
	[Header("Settings")]
	public float autoCollapseDelay = 10;
		public Vector2 collapsedSize;
		public Vector2 expendedSize;
	public bool isOpen = false;

	[Header("Components")]
	public Text from;
	public Text type;
	public Image icon;
		public CanvasFader fader;
		public RectTransform rect;
		public Transform itemIcon;
		public Transform destIcon;
		public CanvasFader infoFader;
		public List<PlayerNotificationArrow> arrows;
		public CanvasGroup hover;

	public List<Sprite> icons;

		/// <summary>
		/// Seconds since the last AnimIn. It is reset only there and advances only while isOpen is
		/// true.
		/// </summary>
		private float time = 0;

	private static PlayerNotification instance;

			public static PlayerNotification GetInstance(){
					return instance;
			}

			void Awake(){
					instance = this;
			}

			void Update(){
					//auto collapse feature
					if (isOpen) {
							// With the default 10, AnimOut runs on the first frame after about 10
							// s open. AnimOut clears isOpen, which stops the counting.
							if (time > autoCollapseDelay) {
									AnimOut ();
							} else {
									time += Time.deltaTime;
							}
					}
			}

			public void SetInfo(string strFrom, string strType, string strFileType){
					// Hiding first clears isOpen, so AnimIn restarts the full animation even when
					// a notification is already showing.
					Hide ();

					//info
					if (!string.IsNullOrEmpty (strFrom)) {
							from.text = "FROM: "+strFrom.ToUpper ();
					} else {
							from.text = string.Empty;
					}

					type.text = "NEW "+strType.ToUpper()+" "+strFileType;

					//icon
					switch (strType) {
					case "phone":
						icon.sprite = icons [1];
							break;
					case "filebrowser":
						icon.sprite = icons [2];
							break;
					case "xkeyscore":
						icon.sprite = icons [3];
							break;
					case "vpn":
						icon.sprite = icons [4];
							break;
					case "password":
						icon.sprite = icons [5];
							break;
					default:
						icon.sprite = icons [0];
						break;
					}

					AnimIn ();
			}

	public void AnimIn(){
			if (!isOpen) {
					time = 0;
					isOpen = true;

					VirtualLocation.GetInstance ().Hide ();

					fader.GlitchIn (0.2f);

					// Kills running tweens before resetting sizes and scales, so an unfinished
					// collapse cannot fight the expansion. Timeline: size grows from 0.2 to 0.7 s,
					// the item icon pops from 0.4 to 0.6 s and the destination icon from 0.7 to
					// 0.9 s.
					rect.DOKill ();
					rect.sizeDelta = collapsedSize;
					rect.DOSizeDelta (expendedSize, 0.5f).SetDelay(0.2f).SetEase(Ease.InOutQuint);
					itemIcon.localScale = Vector2.zero;
					itemIcon.DOKill ();
					itemIcon.DOScale (Vector2.one, 0.2f).SetDelay (0.4f).SetEase (Ease.OutBack);
					destIcon.localScale = Vector2.zero;
					destIcon.DOKill ();
					destIcon.DOScale (Vector2.one, 0.2f).SetDelay (0.7f).SetEase (Ease.OutBack);
					infoFader.FadeIn (1);

					// Started by name, because StopCoroutine with a string in ResetArrows can stop
					// only coroutines started that way.
					StartCoroutine ("AnimArrows");
			}
	}

		/// <summary>
		/// After 0.5 s it pulses every 1.5 s, each arrow 0.1 s after the previous one; with three
		/// arrows the delays are 0, 0.1 and 0.2.
		/// </summary>
		IEnumerator AnimArrows(){
			yield return new WaitForSeconds (0.5f);

			WaitForSeconds wait = new WaitForSeconds (1.5f);

			while (true) {
					float delay = 0;
					foreach (PlayerNotificationArrow a in arrows) {
							a.StartAnim (delay);
							delay += 0.1f;
					}

					yield return wait;
			}
		}

		public void AnimOut(){
			if (isOpen) {
					isOpen = false;

					rect.DOKill ();
					rect.DOSizeDelta (collapsedSize, 0.5f).SetDelay(0.2f).SetEase(Ease.InOutQuint);
					itemIcon.DOKill ();
					itemIcon.DOScale (Vector2.zero, 0.2f).SetDelay (0.4f).SetEase (Ease.InBack);
					destIcon.DOKill ();
					destIcon.DOScale (Vector2.zero, 0.2f).SetEase (Ease.InBack);
					fader.GlitchOut (0.7f);

					//callback
					DOVirtual.DelayedCall(0.9f, this.OnAnimOutComplete);

					infoFader.GlitchOut ();

					ResetArrows ();
			}
		}

		void ResetArrows(){
			StopCoroutine ("AnimArrows");
			foreach (PlayerNotificationArrow a in arrows) {
					a.StopAnim ();
			}
		}

		/// <summary>
		/// Instant reset with no tweens, and unlike AnimOut it does not show VirtualLocation again.
		/// </summary>
		public void Hide(){
			isOpen = false;
			fader.Hide ();
			infoFader.Hide ();
			ResetArrows ();
		}

		public void OnAnimOutComplete(){
			VirtualLocation.GetInstance ().Show ();
		}

		public void OnMouseOver(){
			hover.DOKill ();
			hover.DOFade (0.1f, 0.2f);
		}

		public void OnMouseLeave(){
			hover.DOKill ();
			hover.DOFade (0, 0.2f);
		}

		public void OnClick(){
			ARController.GetInstance().OpenView(6);
		}
}
