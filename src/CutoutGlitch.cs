/*
 * OnEnable takes the renderer's material, resets it to baseCutoff and starts a single loop
 * coroutine; OnDisable stops it, so re-enabling never runs two loops.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Every minDelay..maxDelay seconds, flickers the alpha cutoff of its renderer's material.
/// </summary>
public class CutoutGlitch : MonoBehaviour
{
	public string property = "_Cutoff";
	public float baseCutoff = 0f;
	public float maxCutoff = 0.6f;
	public float minDelay = 1f;
	public float maxDelay = 4f;

	private Material mat;

	void OnEnable()
	{
		mat = GetComponent<Renderer>().material;
		mat.SetFloat(property, baseCutoff);
		StartCoroutine(GlitchLoop());
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	IEnumerator GlitchLoop()
	{
		while (true)
		{
			yield return new WaitForSeconds(Random.Range(minDelay, maxDelay));
			mat.SetFloat(property, baseCutoff);
			// The tween starts from baseCutoff, set just above. Four yoyo loops of 0.05 s go up to
			// a random cutoff, back, up, and back, so each burst ends at baseCutoff after 0.2 s.
			DOTween.To(() => mat.GetFloat(property), v => mat.SetFloat(property, v), Random.Range(baseCutoff, maxCutoff), 0.05f)
				.SetLoops(4, LoopType.Yoyo);
		}
	}
}
