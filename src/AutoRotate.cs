using UnityEngine;

/// <summary>
/// Spins its object around z while started, like ProcessingWheel; speed is in degrees per second,
/// positive clockwise.
/// </summary>
public class AutoRotate : MonoBehaviour
{
	public float speed = 90f;

	private bool isRotating;

	void Update()
	{
		if (isRotating)
		{
			Vector3 rot = transform.localEulerAngles;
			rot.z -= speed * Time.deltaTime;
			transform.localEulerAngles = rot;
		}
	}

	public void StartRotation()
	{
		isRotating = true;
	}

	public void StopRotation()
	{
		isRotating = false;
	}
}
