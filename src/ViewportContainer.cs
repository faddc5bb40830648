using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// The bar of app viewports under the desktop. Collapses and expands like NavPanel; the state is
/// kept in the player's settings and restored by Init once they are loaded.
/// </summary>
public class ViewportContainer : MonoBehaviour {

	private static ViewportContainer instance;

	public bool collapsed;
	public float normalSize = 220;
	public float collapsedSize = 40;
	public LayoutElement panel;

	private Tween sizeTween;

	public static ViewportContainer GetInstance() {
		return instance;
	}

	void Start() {
		instance = this;
	}

	public void Init() {
		if (PlayerController.GetInstance().IsCollapsedViewport()) {
			CollapsePanel();
		} else {
			ExpandPanel();
		}
	}

	public void TogglePanel() {
		if (collapsed) {
			ExpandPanel();
		} else {
			CollapsePanel();
		}
	}

	public void CollapsePanel() {
		SetSize(collapsedSize);
		collapsed = true;
		PlayerController.GetInstance().SetCollapsedViewport(true);
	}

	public void ExpandPanel() {
		SetSize(normalSize);
		collapsed = false;
		PlayerController.GetInstance().SetCollapsedViewport(false);
	}

	private void SetSize(float size) {
		if (sizeTween != null) {
			sizeTween.Kill();
		}
		sizeTween = DOTween.To(() => panel.minHeight, h => panel.minHeight = h, size, 0.2f).SetEase(Ease.InBack);
	}
}
