using UnityEngine;

public static class GeoHelper
{
	/// <summary>
	/// Point on a sphere of this radius at latitude and longitude in degrees; the poles lie on the
	/// y axis and (0, 0) on the x axis.
	/// </summary>
	public static Vector3 PolarToCartesian(float lat, float lon, float radius)
	{
		float la = lat * Mathf.Deg2Rad;
		float lo = lon * Mathf.Deg2Rad;
		return new Vector3(
			radius * Mathf.Cos(la) * Mathf.Cos(lo),
			radius * Mathf.Sin(la),
			radius * Mathf.Cos(la) * Mathf.Sin(lo));
	}
}
