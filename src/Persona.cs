/*
 * Shows a person's identity card. SetId fills the name and age fields, fetches the photo through
 * MediaLoader and animates the fields in, while UpdateStatus switches the glitch and
 * flashing-label effects between identified and unidentified. CycleFaces runs a coroutine that
 * flips the picture through the faces list three times with a progress fill, then calls back with
 * the JSON it was given; ResetPicture afterwards restores the fetched photo.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;

public delegate void OnCycleUpdate ();
/// <summary>
/// Cycle passes back the node handed to CycleFaces, or null.
/// </summary>
public delegate void OnCycleComplete (JSONNode d = null);

public class Persona : MonoBehaviour
{
	public CanvasGroup grp;
	public CanvasGroup loader;
	public CanvasGroup btn;

	public Image loaderProgress;
	public Color colorActive = Color.white;

	public RawImage frame;
	public RawImage wireframe;
	public RawImage picture;
	public Glitch pictureGlitch;
	public Glitch wireframeGlitch;
	public Flash label;

	public bool identified;
	public List<Texture2D> faces;

	public CanvasFader firstnameGrp;
	public CanvasFader lastnameGrp;
	public CanvasFader ageGrp;
	
	public Text firstname;
	public Text lastname;
	public Text age;

	public string username;

	public Transform patternContainer;
	public Text patternEntry;
	private List<Text> patternEntries = new List<Text>();

	public AssetInfoBox infoBox;

	private Texture2D loadedPicture;
	
	private OnCycleComplete onComplete;
	private OnCycleUpdate onUpdate;
	/// <summary>
	/// Cycle reads this and resets it to 0 when it finishes, so each full cycle begins at the first
	/// face.
	/// </summary>
	private int cycleIndex;

	void Start()
	{
		RefreshTheme(GameController.GetInstance().theme);

		UpdateStatus();
	}

	public void SetId(string f, string l, int a, string p, string u)
	{
		username = u;

		firstname.text = f;
		lastname.text = l;
		age.text = a.ToString();

		// If the picture is already cached, PictureLoaded runs before this call returns; otherwise
		// it runs on a later frame.
		MediaLoader.GetInstance().GetImage(p, PictureLoaded);
		
		firstname.color = colorActive;
		lastname.color = colorActive;
		age.color = colorActive;
		
		firstnameGrp.GlitchIn();
		// The delays of 0, 0.2 and 0.4 seconds make the three fields appear one after another.
		lastnameGrp.GlitchIn(0.2f);
		ageGrp.GlitchIn(0.4f);

		btn.alpha = 1;
		btn.interactable = true;
		btn.blocksRaycasts = true;

		infoBox.StartLoader();
	}

	public void SetPattern(List<string> p)
	{
		// Old entries are destroyed before the list is rebuilt, so each call replaces the whole
		// pattern and an empty list clears it.
		foreach(Text t in patternEntries)
		{
			Destroy(t.gameObject);
		}

		patternEntries.Clear();

		foreach(string s in p)
		{
			Text tmp = Instantiate(patternEntry) as Text;
			// Passing false keeps the template's local position, rotation and scale rather than
			// its world placement.
			tmp.transform.SetParent(patternContainer, false);
			tmp.text = s;
			
			patternEntries.Add(tmp);
		}
	}
	
	public void PictureLoaded(Texture2D p)
	{
		// Kept so ResetPicture can restore the photo after a face cycle has replaced
		// picture.texture.
		loadedPicture = p;

		picture.texture = p;
		identified = true;

		UpdateStatus();
	}

	public void ResetPicture()
	{
		if(loadedPicture != null)
		{
			picture.texture = loadedPicture;
			identified = true;
			UpdateStatus();
		}
	}

	public void UpdateStatus()
	{
		if(identified) 
		{
			pictureGlitch.StartGlitch();
			wireframeGlitch.StartGlitch();

			frame.color = colorActive;
			label.StopFlash(true);
		}
		else
		{
			label.StartFlash();
		}
	}

	public void RefreshTheme(Theme t)
	{
		wireframe.color = t.baseColor;
		colorActive = t.baseColor;

		if(identified)
		{
			frame.color = colorActive;
			firstname.color = colorActive;
			lastname.color = colorActive;
			age.color = colorActive;
		}
	}

	public void CycleFaces(OnCycleUpdate u = null, OnCycleComplete cb = null, JSONNode d = null)
	{
		this.onUpdate = u;
		this.onComplete = cb;

		label.StopFlash(true);
		pictureGlitch.StartGlitch();

		// A second call while a cycle is running starts another coroutine that shares cycleIndex
		// and the stored callbacks.
		StartCoroutine(Cycle(d));
	}

	IEnumerator Cycle(JSONNode d = null)
	{
		loader.alpha = 1;
		loaderProgress.fillAmount = 0;

		int loops = 3;
		int iterations = 0;

		int done = 0;
		// Each step shows one face, so with four faces total is 12 and the fill rises by 1/12
		// every 0.05 seconds, about 0.6 seconds in all. faces must hold at least one texture, or
		// faces[cycleIndex] throws.
		int total = loops * faces.Count;

		while(iterations < loops)
		{
			yield return new WaitForSeconds(0.05f);
			if(onUpdate != null) onUpdate();

			picture.texture = faces[cycleIndex];

			cycleIndex ++;

			if(cycleIndex > faces.Count - 1)
			{
				cycleIndex = 0;
				iterations ++;
			}

			done ++;
			loaderProgress.fillAmount = (float) done / (float) total;
		}

		cycleIndex = 0;

		pictureGlitch.StopGlitch();
		label.StartFlash();
		loader.alpha = 0;

		if(onComplete != null) onComplete(d);
	}
}
