using UnityEngine;
using DG.Tweening;

/// <summary>
/// Scene singleton over the cameras: the main (globe) camera's zoom, the target it follows, the
/// earth blur and the screen glitch. The login camera is shown until SwitchCamera hands over to
/// the main camera.
/// </summary>
public class CameraController : MonoBehaviour {

	private static CameraController instance;

	public Camera mainCamera;
	public Camera uiCamera;
	public Camera loginCamera;

	public float zoomDuration = 0.6f;
	public float blurDuration = 0.4f;
	public float glitchDuration = 0.3f;

	// What the screen effects read: the blur level on the earth (0 sharp, 1 blurred) and whether
	// a glitch is running.
	public float earthBlur = 0f;
	public bool isGlitching = false;

	public Transform target;

	private float defaultFov;
	private Vector3 defaultAngles;
	private Tween zoomTween;
	private Tween blurTween;
	private float glitchEnd;

	public static CameraController GetInstance() {
		return instance;
	}

	void Start() {
		instance = this;
		defaultFov = mainCamera.fieldOfView;
		defaultAngles = mainCamera.transform.localEulerAngles;
		loginCamera.enabled = true;
		mainCamera.enabled = false;
	}

	void Update() {
		if (isGlitching && Time.time >= glitchEnd) {
			isGlitching = false;
		}
	}

	void LateUpdate() {
		if (target != null) {
			mainCamera.transform.LookAt(target);
		}
	}

	public void ZoomAt(float fov) {
		TweenFov(fov);
	}

	public void ResetZoom() {
		TweenFov(defaultFov);
	}

	private void TweenFov(float fov) {
		if (zoomTween != null) {
			zoomTween.Kill();
		}
		zoomTween = DOTween.To(() => mainCamera.fieldOfView, v => mainCamera.fieldOfView = v, fov, zoomDuration).SetEase(Ease.InOutQuad);
	}

	public void SetTarget(Transform t) {
		target = t;
		mainCamera.transform.DOKill();
	}

	/// <summary>
	/// Stops following and turns the main camera back to its starting orientation.
	/// </summary>
	public void RemoveTarget() {
		target = null;
		mainCamera.transform.DOKill();
		mainCamera.transform.DOLocalRotate(defaultAngles, zoomDuration).SetEase(Ease.OutQuad);
	}

	public void BlurEarth() {
		TweenBlur(1f);
	}

	public void UnblurEarth() {
		TweenBlur(0f);
	}

	private void TweenBlur(float v) {
		if (blurTween != null) {
			blurTween.Kill();
		}
		blurTween = DOTween.To(() => earthBlur, b => earthBlur = b, v, blurDuration).SetEase(Ease.OutQuad);
	}

	/// <summary>
	/// Swaps the active camera between the login camera and the main camera.
	/// </summary>
	public void SwitchCamera() {
		bool toMain = !mainCamera.enabled;
		mainCamera.enabled = toMain;
		loginCamera.enabled = !toMain;
		Glitch();
	}

	/// <summary>
	/// Starts a glitch of glitchDuration; a glitch during one extends it.
	/// </summary>
	public void Glitch() {
		isGlitching = true;
		glitchEnd = Time.time + glitchDuration;
	}
}
