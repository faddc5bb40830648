/*
 * Builds dotted address strings from three fixed leading octets and a random last one, and lists
 * of such addresses that include one ending in .1 at a random position.
 */
using System;
using System.Collections.Generic;

public class RandomIpGenerator
{
	static Random _random = new Random();

	/**
	* one.two.three.x
	*/
	public static string GetRandomIp(int one, int two, int three, int min, int max)
	{
		// Random.Next excludes max, so min 2 and max 255 yield a last octet from 2 to 254.
		return string.Format("{0}.{1}.{2}.{3}", one, two, three, _random.Next(min, max));
	}

	public static List<String> GetRandomIps(int listSize, int one, int two, int three, int min, int max)
	{
		List<String> ips = new List<String>(listSize);

		for(int i = 0; i < listSize - 1; i ++)
		{
			ips.Add(GetRandomIp(one, two, three, min, max));
		}

		// Next(1, 2) always returns 1. The list holds listSize - 1 entries at this point, so any
		// index from 0 to listSize - 1 is valid: with listSize 5, four random addresses get the .1
		// address inserted at index 0 to 4. A listSize of 0 still yields one address.
		ips.Insert(_random.Next(0, listSize), GetRandomIp(one, two, three, 1, 2));

		return ips;
	}
}
