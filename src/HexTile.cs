using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A tile of the drone feed's hex grid: hidden until a node near it reveals it, fully or in part.
/// </summary>
public class HexTile : MonoBehaviour
{
	public RawImage image;
	public float partialAlpha = 0.3f;
	public float hoverAlpha = 1f;
	public bool isRevealed;

	private float alpha;

	void Start()
	{
		SetAlpha(isRevealed ? 0.6f : 0f);
	}

	public void Reveal()
	{
		isRevealed = true;
		SetAlpha(0.6f);
	}

	public void PartialReveal()
	{
		if (!isRevealed)
		{
			SetAlpha(partialAlpha);
		}
	}

	public void Hover()
	{
		image.DOKill();
		image.DOFade(hoverAlpha, 0.2f);
	}

	public void Leave()
	{
		image.DOKill();
		image.DOFade(alpha, 0.2f);
	}

	private void SetAlpha(float a)
	{
		alpha = a;
		image.DOKill();
		image.DOFade(a, 0.3f);
	}
}
