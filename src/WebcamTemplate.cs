using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Hydra's webcam screen: once connected, it streams the camera's feed from the media bucket.
/// </summary>
public class WebcamTemplate : HydraTemplate
{
	public VideoPlayer feed;
	public RawImage screen;
	public string feedPath = "Hydra/Webcam/";

	public override void ActivateTemplate()
	{
		base.ActivateTemplate();
		feed.source = VideoSource.Url;
		feed.url = MediaLoader.GetInstance().GetBucket() + feedPath + title + ".mp4";
		feed.isLooping = true;
		feed.Play();
		screen.texture = feed.texture;
	}
}
