/*
 * Sets the seek bar's fill to p, a fraction from 0 to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoPlayerControls : MonoBehaviour
{
	public Image seekProgress;

	public void SetProgress(float p)
	{
		seekProgress.fillAmount = p;
	}
}
