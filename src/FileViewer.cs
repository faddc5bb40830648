/*
 * Window content for a viewed file: the image and audio SetFile overloads hand the asset to the
 * matching interactive component and label the option bar with the asset's name. The active and
 * inactive calls toggle image interaction.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileViewer : MonoBehaviour
{
	public FileType type;

	public FileOptionBar bar;

	public InteractiveImage interactiveImage;
	public InteractiveAudio interactiveAudio;

	public void SetFile(Texture2D i)
	{
		interactiveImage.SetImage(i);
		bar.SetFileName(i.name);
	}

	public void SetFile(AudioClip a)
	{
		interactiveAudio.SetClip(a);
		bar.SetFileName(a.name);
	}

	public void SetFile(MovieTexture v)
	{
	}

	public void SetWindowActive()
	{
		if (interactiveImage != null) {
			interactiveImage.isEnabled = true;
		}
	}

	public void SetWindowInactive()
	{
		if (interactiveImage != null) {
			interactiveImage.isEnabled = false;
		}
	}

	public float GetClipLength()
	{
		// Reports zero unless this viewer is typed Audio and has a loaded clip.
		if (type == FileType.Audio && interactiveAudio != null && interactiveAudio.audioSrc.clip != null) {
			return interactiveAudio.audioSrc.clip.length;
		}
		return 0;
	}

	public enum FileType
	{
		Image,
		Audio,
		Video
	}
}
