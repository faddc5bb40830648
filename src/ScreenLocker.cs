/*
 * Blocks input under a CanvasGroup by toggling blocksRaycasts, with isScreenLocked mirroring the
 * state; Start unlocks and publishes the instance, so GetInstance returns null before then.
 */
using UnityEngine;

public class ScreenLocker : MonoBehaviour
{
	public bool isScreenLocked;
	public CanvasGroup grp;

	private static ScreenLocker instance;

	public static ScreenLocker GetInstance()
	{
		return instance;
	}

	void Start()
	{
		UnlockScreen();

		instance = this;
	}

	public void LockScreen()
	{
		grp.blocksRaycasts = true;
		isScreenLocked = true;
	}

	public void UnlockScreen()
	{
		grp.blocksRaycasts = false;
		isScreenLocked = false;
	}
}
