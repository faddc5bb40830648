/*
 * At Start, hands the texture of currentMap, cast to Texture2D, to an InteractiveImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class CobaltMap : CobaltModule
{
	public RawImage currentMap;
	public InteractiveImage interactiveImgRef;

	void Start()
	{
		interactiveImgRef.SetImage (currentMap.texture as Texture2D);
	}

	void Update () 
	{
		
	}

	public void LoadMap(string vpn)
	{
	}

}
