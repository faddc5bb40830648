using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The quick tutorial: hints shown one at a time, in order. An item lower than one already shown
/// is not shown again, and hiding the active item completes it. Show and Hide fade the whole
/// tutorial layer without changing which item is active.
/// </summary>
public class QuickTutorialManager : Singleton<QuickTutorialManager> {

	public List<CanvasGroup> items = new List<CanvasGroup>();
	public float fadeDuration = 0.4f;

	private int activeItem = -1;
	private int progress = 0;
	private CanvasGroup grp;

	void Start() {
		grp = GetComponent<CanvasGroup>();
		foreach (CanvasGroup item in items) {
			item.alpha = 0f;
			item.blocksRaycasts = false;
		}
	}

	public int GetActiveItem() {
		return activeItem;
	}

	public void ShowItem(Tuto item, float delay) {
		ShowItem((int)item, delay);
	}

	public void ShowItem(int i, float delay) {
		if (i < progress || i == activeItem) {
			return;
		}
		if (activeItem >= 0) {
			FadeItem(activeItem, 0f, 0f);
		}
		activeItem = i;
		progress = i;
		FadeItem(i, 1f, delay);
	}

	public void HideItem(int i) {
		if (i != activeItem) {
			return;
		}
		FadeItem(i, 0f, 0f);
		activeItem = -1;
		progress = i + 1;
	}

	/// <summary>
	/// Hides the active item without completing it; later items can still be shown.
	/// </summary>
	public void HideAll() {
		if (activeItem >= 0) {
			FadeItem(activeItem, 0f, 0f);
		}
		activeItem = -1;
	}

	public void Show() {
		Layer().DOKill();
		Layer().DOFade(1f, fadeDuration);
	}

	public void Hide() {
		Layer().DOKill();
		Layer().DOFade(0f, fadeDuration);
	}

	private CanvasGroup Layer() {
		if (grp == null) {
			grp = GetComponent<CanvasGroup>();
		}
		return grp;
	}

	private void FadeItem(int i, float alpha, float delay) {
		if (i < 0 || i >= items.Count || items[i] == null) {
			return;
		}
		items[i].DOKill();
		items[i].DOFade(alpha, fadeDuration).SetDelay(delay);
		items[i].blocksRaycasts = alpha > 0f;
	}
}
