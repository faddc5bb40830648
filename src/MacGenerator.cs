using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random phone vendors and MAC addresses for the devices a scan finds.
/// </summary>
public static class MacGenerator
{
	private static readonly List<string> vendors = new List<string>() { "Apple", "Google", "Samsung", "HTC", "Motorola", "LG", "BlackBerry", "Nokia", "Sony" };

	public static string GetRandomVendor()
	{
		return vendors[Random.Range(0, vendors.Count)];
	}

	/// <summary>
	/// Six random bytes as "XX:XX:XX:XX:XX:XX".
	/// </summary>
	public static string GetRandomMacAddress()
	{
		string[] parts = new string[6];
		for (int i = 0; i < 6; i++)
		{
			parts[i] = Random.Range(0, 256).ToString("X2");
		}
		return string.Join(":", parts);
	}
}
