using UnityEngine;

/// <summary>
/// A point of the tracked target's route over the map, placed from the view's Waypoints data.
/// </summary>
public class SatelliteViewWaypoint : MonoBehaviour
{
	public float speedRef;
	public bool isVehicule;
}
