/*
 * A SatelliteAsset subclass that adds no members of its own.
 */
using UnityEngine;

public class SatelliteTower : SatelliteAsset
{
}
