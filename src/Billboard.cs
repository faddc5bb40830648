/*
 * Declares a SatelliteAsset subtype that adds no members of its own.
 */
using UnityEngine;
using DG.Tweening;

public class Billboard : SatelliteAsset
{
	
}
