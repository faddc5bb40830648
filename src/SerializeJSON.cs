using UnityEngine;

/// <summary>
/// Reads and writes the player's [Serializable] records as JSON (their public fields).
/// </summary>
public static class SerializeJSON
{
	public static T Parse<T>(string json)
	{
		return JsonUtility.FromJson<T>(json);
	}

	public static string Serialize(object o)
	{
		return JsonUtility.ToJson(o);
	}
}
