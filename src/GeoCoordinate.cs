/// <summary>
/// A latitude and longitude pair that Unity can serialize inside components.
/// </summary>
[System.Serializable]
public struct GeoCoordinate
{
	public float lat;
	public float lon;
}
