using UnityEngine;

public static class ColorToHex
{
	/// <summary>
	/// "RRGGBB", upper case, without '#'; alpha is left out.
	/// </summary>
	public static string GetHex(Color c)
	{
		return Channel(c.r) + Channel(c.g) + Channel(c.b);
	}

	private static string Channel(float v)
	{
		return Mathf.RoundToInt(Mathf.Clamp01(v) * 255f).ToString("X2");
	}
}
