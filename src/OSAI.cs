using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The OS voice assistant. Speak plays voice line id from lines; InitiateModule plays the line that
/// announces a module (moduleLines, indexed by the app's category). A new line cuts the one
/// playing. Each spoken line is logged with its id.
/// </summary>
public class OSAI : MonoBehaviour {

	private static OSAI instance;

	public List<AudioClip> lines = new List<AudioClip>();
	public List<AudioClip> moduleLines = new List<AudioClip>();

	public int lastLine = -1;
	public int lastModule = -1;

	private AudioSource audioSrc;

	public static OSAI GetInstance() {
		return instance;
	}

	void Start() {
		instance = this;
		audioSrc = GetComponent<AudioSource>();
	}

	public void Speak(int id, float delay = 0f) {
		StartCoroutine(Say(lines, id, delay, "line"));
	}

	public void InitiateModule(int category, float delay) {
		StartCoroutine(Say(moduleLines, category, delay, "module"));
	}

	IEnumerator Say(List<AudioClip> clips, int id, float delay, string kind) {
		if (delay > 0f) {
			yield return new WaitForSeconds(delay);
		}
		if (kind == "module") {
			lastModule = id;
		} else {
			lastLine = id;
		}
		Debug.Log("OSAI " + kind + " " + id);
		if (id >= 0 && id < clips.Count && clips[id] != null) {
			audioSrc.Stop();
			audioSrc.clip = clips[id];
			audioSrc.Play();
		}
	}
}
