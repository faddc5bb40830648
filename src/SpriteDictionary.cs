using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serialized list of sprites by key.
/// </summary>
[Serializable]
public class SpriteDictionary
{
	[Serializable]
	public class Entry
	{
		public string key;
		public Sprite sprite;
	}

	public List<Entry> entries = new List<Entry>();

	/// <summary>
	/// The sprite stored under key, or null when there is none.
	/// </summary>
	public Sprite GetSprite(string key)
	{
		foreach (Entry e in entries)
		{
			if (e.key == key)
				return e.sprite;
		}
		return null;
	}
}
