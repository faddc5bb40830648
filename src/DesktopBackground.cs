using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using DG.Tweening;

/// <summary>
/// The desktop's wallpaper: a looping video or a still image, shown through a RawImage.
/// </summary>
public class DesktopBackground : MonoBehaviour {

	public RawImage image;
	public bool isVideo = false;

	private VideoPlayer video;
	private CanvasGroup grp;

	void Start() {
		grp = GetComponent<CanvasGroup>();
		grp.alpha = 0f;
	}

	void Update() {
		// The video's texture exists only once it is prepared.
		if (isVideo && video.texture != null && image.texture != video.texture) {
			image.texture = video.texture;
		}
	}

	public void SetVideo(VideoClip clip) {
		if (video == null) {
			video = GetComponent<VideoPlayer>();
		}
		isVideo = true;
		video.source = VideoSource.VideoClip;
		video.clip = clip;
		video.isLooping = true;
		video.Play();
	}

	public void SetBackground(Texture t) {
		if (video != null) {
			video.Stop();
		}
		isVideo = false;
		image.texture = t;
	}

	public void FadeIn() {
		Group().DOKill();
		Group().DOFade(1f, 1f);
	}

	public void FadeOut() {
		Group().DOKill();
		Group().DOFade(0f, 0.5f);
	}

	private CanvasGroup Group() {
		if (grp == null) {
			grp = GetComponent<CanvasGroup>();
		}
		return grp;
	}
}
