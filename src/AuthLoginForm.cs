using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Sign-in form of the login screen. Submit (its button, or Return while the form is shown) signs
/// in through PlayFab and starts the session; PlayFab's error message shows on the form.
/// </summary>
public class AuthLoginForm : MonoBehaviour {

	public InputField username;
	public InputField password;
	public Text message;

	private CanvasGroup grp;
	private bool isSending;
	private bool isBooted;

	void Awake()
	{
		grp = GetComponent<CanvasGroup>();
		grp.alpha = 0f;
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	void Update()
	{
		if (grp.interactable && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
		{
			Submit();
		}
	}

	public void FadeIn(float delay)
	{
		// The boot ends on this form: the local settings give the locale, so the texts are
		// fetched now and are in before the session starts.
		if (!isBooted)
		{
			isBooted = true;
			PlayerController.GetInstance().LoadSettings();
			TranslationController.GetInstance().Init();
		}

		grp.DOKill();
		grp.DOFade(1f, 0.5f).SetDelay(delay);
		grp.interactable = true;
		grp.blocksRaycasts = true;
	}

	public void FadeOut()
	{
		grp.DOKill();
		grp.DOFade(0f, 0.5f);
		grp.interactable = false;
		grp.blocksRaycasts = false;
	}

	/// <summary>
	/// An empty field only shows the message; nothing is sent, and nothing while a sign-in is on.
	/// </summary>
	public void Submit()
	{
		if (isSending)
		{
			return;
		}
		if (string.IsNullOrEmpty(username.text.Trim()) || string.IsNullOrEmpty(password.text))
		{
			message.text = "Please enter your username and password.";
			return;
		}
		isSending = true;
		message.text = "Connecting...";
		PlayFabController.GetInstance().Login(username.text.Trim(), password.text, OnLoginSuccess, OnLoginError);
	}

	private void OnLoginSuccess()
	{
		isSending = false;
		message.text = string.Empty;
		LoginController.GetInstance().FadeOut();
		PlayerController.GetInstance().Load();
		PlayFabController.GetInstance().RequestPhotonToken();
	}

	private void OnLoginError(string error)
	{
		isSending = false;
		message.text = error;
	}
}
