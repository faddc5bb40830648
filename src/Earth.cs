using UnityEngine;
using DG.Tweening;

/// <summary>
/// The globe behind the desktop. It spins on its own while autoAnim is set; north marks its pole.
/// MissionCenter and FactionWar move its parent, the earth container.
/// </summary>
public class Earth : MonoBehaviour {

	private static Earth instance;

	public Transform north;
	public MeshRenderer earthRenderer;
	public MeshRenderer wireframeRenderer;
	public bool autoAnim = true;
	public float rotationSpeed = 2f;

	public static Earth GetInstance() {
		return instance;
	}

	void Start() {
		instance = this;
	}

	void Update() {
		if (autoAnim) {
			transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime, Space.Self);
		}
	}

	public void StartAutoAnim() {
		autoAnim = true;
	}

	public void StopAutoAnim() {
		autoAnim = false;
	}

	/// <summary>
	/// Grows the globe in from nothing after delay, then lets it spin.
	/// </summary>
	public void AnimIn(float delay) {
		gameObject.SetActive(true);
		transform.DOKill();
		transform.localScale = Vector3.zero;
		transform.DOScale(Vector3.one, 1.5f).SetDelay(delay).SetEase(Ease.OutBack).OnComplete(StartAutoAnim);
	}

	public void AnimOut(float delay) {
		StopAutoAnim();
		transform.DOKill();
		transform.DOScale(Vector3.zero, 0.5f).SetDelay(delay).SetEase(Ease.InBack);
	}

	public void Show(float delay) {
		transform.DOKill();
		transform.DOScale(Vector3.one, 0.4f).SetDelay(delay).SetEase(Ease.OutQuad);
	}

	public void Hide(float delay) {
		transform.DOKill();
		transform.DOScale(Vector3.zero, 0.4f).SetDelay(delay).SetEase(Ease.InQuad);
	}

	/// <summary>
	/// A theme without its own material keeps the current one.
	/// </summary>
	public void SetMaterial(Material earth, Material wireframe) {
		if (earth != null) {
			earthRenderer.material = earth;
		}
		if (wireframe != null) {
			wireframeRenderer.material = wireframe;
		}
	}
}
