using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Background music: two looping tracks, "music" (desktop) and "alt" (mission center), with one
/// audible at a time. FadeMusic lowers the audible track to a share of musicVolume; FadeInMusic
/// restores it and FadeOutMusic silences it.
/// </summary>
public class AudioController : MonoBehaviour {

	private static AudioController instance;

	public AudioSource music;
	public AudioSource alt;
	public float musicVolume = 1f;
	public float fadeDuration = 1f;

	public string currentTrack = "music";
	public float level = 1f;

	private Dictionary<AudioSource, Tween> fades = new Dictionary<AudioSource, Tween>();

	public static AudioController GetInstance() {
		return instance;
	}

	void Start() {
		instance = this;
		music.loop = true;
		alt.loop = true;
		music.volume = musicVolume;
		alt.volume = 0f;
		music.Play();
	}

	private AudioSource Track(string name) {
		return name == "alt" ? alt : music;
	}

	public void SwitchTrack(string name) {
		if (name == currentTrack) {
			return;
		}
		AudioSource from = Track(currentTrack);
		AudioSource to = Track(name);
		currentTrack = name;
		if (!to.isPlaying) {
			to.Play();
		}
		Fade(from, 0f);
		Fade(to, musicVolume * level);
	}

	public void FadeMusic(float v) {
		level = v;
		Fade(Track(currentTrack), musicVolume * level);
	}

	public void FadeInMusic() {
		FadeMusic(1f);
	}

	public void FadeOutMusic() {
		FadeMusic(0f);
	}

	private void Fade(AudioSource s, float v) {
		Tween t;
		if (fades.TryGetValue(s, out t)) {
			t.Kill();
		}
		fades[s] = DOTween.To(() => s.volume, x => s.volume = x, v, fadeDuration);
	}
}
