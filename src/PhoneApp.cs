using UnityEngine;

/// <summary>
/// App icon on the phone's home screen: opens its app screen, closes it on Home, and is hidden
/// when the target phone has no data for that app.
/// </summary>
public class PhoneApp : MonoBehaviour
{
	// The screen registers itself here (PhoneAppBase.Awake).
	[System.NonSerialized]
	public PhoneAppBase app;

	// The phone closes every listed app on Home; an icon joins the list of the phone it sits in.
	void Awake()
	{
		PhoneEmulator phone = GetComponentInParent<PhoneEmulator>();
		if (phone != null && !phone.apps.Contains(this))
		{
			phone.apps.Add(this);
		}
	}

	public void OnClick()
	{
		OpenApp();
	}

	public void OpenApp()
	{
		if (app == null)
		{
			return;
		}

		app.Open();

		PhoneEmulator phone = GetComponentInParent<PhoneEmulator>();
		if (phone != null)
		{
			phone.PlayClip(2);
		}
	}

	public void CloseApp()
	{
		if (app != null)
		{
			app.Close();
		}
	}

	/// <summary>
	/// An app without data loses its icon; the home screen layout closes the gap.
	/// </summary>
	public void Hide()
	{
		CloseApp();
		gameObject.SetActive(false);
	}
}
