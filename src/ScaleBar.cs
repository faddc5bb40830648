using UnityEngine;
using DG.Tweening;

/// <summary>
/// Bar that grows along x from nothing to its own scale when activated.
/// </summary>
public class ScaleBar : MonoBehaviour
{
	private Vector3 fullScale;
	private bool hasFull;

	void Awake()
	{
		Init();
	}

	public void Activate(float duration)
	{
		Init();
		transform.DOKill();
		transform.localScale = new Vector3(0f, fullScale.y, fullScale.z);
		transform.DOScale(fullScale, duration).SetEase(Ease.OutQuad);
	}

	private void Init()
	{
		if (!hasFull)
		{
			fullScale = transform.localScale;
			hasFull = true;
		}
	}
}
