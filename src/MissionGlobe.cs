using System.Collections;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Places the theaters and their chapters on the earth. A marker's local rotation turns the
/// front of the globe to its latitude and longitude, so MissionCenter.RotateTo can bring it back
/// to face the camera.
/// </summary>
public class MissionGlobe : MonoBehaviour
{
	private static MissionGlobe instance;

	public MissionTheater theaterObj;
	public MissionChapter chapterObj;
	public float radius = 1f;
	public bool interactable = true;

	public static MissionGlobe GetInstance()
	{
		return instance;
	}

	void Start()
	{
		instance = this;
	}

	public MissionTheater CreateTheater(JSONNode data)
	{
		Transform earth = Earth.GetInstance().transform;
		MissionTheater theater = Instantiate(theaterObj, earth);
		theater.SetData(data);
		Place(theater.transform, data["lat"].AsFloat, data["lon"].AsFloat);
		foreach (JSONNode c in data["chapters"].AsArray)
		{
			MissionChapter chapter = Instantiate(chapterObj, earth);
			chapter.SetData(c, theater);
			Place(chapter.transform, c["lat"].AsFloat, c["lon"].AsFloat);
			theater.chapters.Add(chapter);
		}
		theater.RefreshStatus();
		theater.Hide();

		// The saved active chapter is restored once MissionCenter holds every theater.
		StopCoroutine("RestoreActiveChapter");
		StartCoroutine("RestoreActiveChapter");
		return theater;
	}

	private void Place(Transform t, float lat, float lon)
	{
		t.localRotation = Quaternion.Euler(lat, -lon, 0f);
		t.localPosition = t.localRotation * new Vector3(0f, 0f, -radius);
	}

	IEnumerator RestoreActiveChapter()
	{
		yield return null;
		string uid = PlayerController.GetInstance().GetActiveMission();
		if (!string.IsNullOrEmpty(uid) && MissionCenter.GetInstance().activeChapter == null)
		{
			MissionCenter.GetInstance().SetDefaultChapter(uid);
		}
	}
}
