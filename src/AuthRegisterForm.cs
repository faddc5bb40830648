using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Account creation form of the login screen. Submit (its button, or Return while the form is
/// shown) registers through PlayFab, then hands over to the login form; PlayFab's error
/// message shows on the form.
/// </summary>
public class AuthRegisterForm : MonoBehaviour {

	public InputField username;
	public InputField email;
	public InputField password;
	public Text message;

	private CanvasGroup grp;
	private bool isSending;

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
	/// An empty field only shows the message; nothing is sent, and nothing while a request is on.
	/// </summary>
	public void Submit()
	{
		if (isSending)
		{
			return;
		}
		if (string.IsNullOrEmpty(username.text.Trim()) || string.IsNullOrEmpty(email.text.Trim()) || string.IsNullOrEmpty(password.text))
		{
			message.text = "Please enter a username, an email and a password.";
			return;
		}
		isSending = true;
		message.text = "Creating account...";
		PlayFabController.GetInstance().Register(username.text.Trim(), email.text.Trim(), password.text, OnRegisterSuccess, OnRegisterError);
	}

	private void OnRegisterSuccess()
	{
		isSending = false;
		message.text = string.Empty;
		LoginController.GetInstance().ShowLogin();
	}

	private void OnRegisterError(string error)
	{
		isSending = false;
		message.text = error;
	}
}
