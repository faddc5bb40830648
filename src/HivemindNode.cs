/*
 * One triangle cell on the globe: the component's transform is a pivot turned to a heading, and
 * the child triangle is pushed out along local Z to the surface. Activate, Deactivate, Extrude and
 * RandomScale tween the pivot's scale between min and max with random durations. ShowTriangle,
 * HideTriangle and RandomTriangle resize only the triangle. Nodes marked complete or endpoint keep
 * their colour through Activate and Deactivate.
 */
using UnityEngine;
using DG.Tweening;

public class HivemindNode : MonoBehaviour
{

	public Transform triangle;
	public Color colorNormal;
	public Color colorActive;
	public bool isComplete;
	public bool isNodeActive;
	public bool isEndpoint;
	public float number;
	public float min = 0.6f;
	public float max = 1f;

	private bool isExtrude;

	void Start()
	{
		Deactivate();
	}

	public void SetRadius(float radius)
	{
		Vector3 pos = new Vector3(0, 0, 0);
		pos.z = radius;
		triangle.localPosition = pos;
	}

	public void SetRotation(Vector3 rot)
	{
		transform.localEulerAngles = rot;
	}

	public void Invert()
	{
		Vector3 rot = new Vector3(0, 0, 0);
		rot.z = 180;
		triangle.localEulerAngles = rot;
	}

	public void Activate()
	{
		DOTween.Kill(transform, false);
		float delay = Random.Range(0.4f, 0.8f);
		Vector3 scale = new Vector3(max, max, max);
		transform.DOScale(scale, delay).SetEase(Ease.OutBounce);
        ShowTriangle();
		if (!isComplete && !isEndpoint) {
			// Reading .material gives this renderer its own material instance, so the colour
			// change affects only this triangle.
			triangle.GetComponent<MeshRenderer>().material.SetColor("_Color", colorActive);
		}
		isNodeActive = true;
		HivemindTriangulationQuit.GetInstance().FadeIn();
	}

	public void Deactivate()
	{
		DOTween.Kill(transform, false);
		float delay = Random.Range(0.4f, 0.8f);
		Vector3 scale = new Vector3(min, min, min);
		transform.DOScale(scale, delay).SetEase(Ease.OutBounce);
		if (!isComplete && !isEndpoint) {
			triangle.GetComponent<MeshRenderer>().material.SetColor("_Color", colorNormal);
		}
		isNodeActive = false;
	}

	public void Extrude()
	{
		if (isExtrude) {
			Deactivate();
			isExtrude = false;
		}
		else {
			DOTween.Kill(transform, false);
			float delay = Random.Range(0.4f, 0.6f);
			// One random number serves as both target scale and duration, so 0.5 means scale 0.5
			// reached in 0.5 seconds, and larger nodes grow more slowly.
			Vector3 scale = new Vector3(delay, delay, delay);
			transform.DOScale(scale, delay).SetEase(Ease.OutBounce);
            ShowTriangle();
			isExtrude = true;
		}
	}

	// ANIMATIONS ------------------

	public void RandomScale()
	{
		DOTween.Kill(transform, false);
		Vector3 scale = new Vector3(min, min, min);
		// About 30% of calls pick a scale from 0.6 to max and the rest return to min. The triangle
		// is shown or shrunk with even odds.
		if (Random.Range(0f, 1f) < 0.3f) {
			float val = Random.Range(0.6f, max);
			scale = new Vector3(val, val, val);
		}
        if (Random.Range(0f, 1f) < 0.5f) {
			ShowTriangle();
		}
		else {
			HideTriangle();
		}
		float randomDelay = Random.Range(0.3f, 0.8f);
		transform.DOScale(scale, randomDelay).SetEase(Ease.OutBounce);
	}

	public void ShowTriangle()
	{
		DOTween.Kill(triangle, false);
		Vector3 scale = new Vector3(0.25f, 0.25f, 1);
		triangle.DOScale(scale, 0.5f).SetEase(Ease.OutBack);
	}

	public void HideTriangle()
	{
		DOTween.Kill(triangle, false);
		Vector3 scale = new Vector3(0.1f, 0.1f, 1);
		triangle.DOScale(scale, 0.5f).SetEase(Ease.OutBack);
	}

	public void RandomTriangle()
	{
		DOTween.Kill(triangle, false);
		float val = Random.Range(0f, 1f);
		Vector3 scale = new Vector3(val * 0.25f, val * 0.25f, 1);
		triangle.DOScale(scale, 0.5f).SetEase(Ease.OutBack);
	}

	// ---

	public void Reset()
	{
		// Returns the node to min scale and its normal colour with the triangle at full size.
		// Unity also calls a method named Reset in the editor when the component is reset.
		Deactivate();
		ShowTriangle();
	}

}
