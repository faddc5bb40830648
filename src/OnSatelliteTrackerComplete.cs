/// <summary>
/// Callback type with no arguments, run when a satellite tracker completes.
/// </summary>
public delegate void OnSatelliteTrackerComplete();
