using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// A skin of the desktop: its colours, backgrounds, particles and globe materials. GameController
/// builds the themes from data/themes.json; itemId is the catalog item that unlocks the skin.
/// </summary>
[System.Serializable]
public class Theme
{
	public int id;
	public string title;
	public string itemId;
	public Texture2D icon;

	public Color baseColor = Color.white;
	public Color altColor = Color.white;
	public Color windowColor = Color.black;
	public Color errorColor = Color.red;
	public Color successColor = Color.green;

	public Texture2D mainBackground;
	public VideoClip videoBackground;
	public ParticleSystem particles;
	public Material earthMaterial;
	public Material wireframeMaterial;
}
