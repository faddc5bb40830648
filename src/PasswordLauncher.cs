/*
 * Launch button for a password-attack app that unlocks in two steps. UnlockUserSeal and
 * UnlockHvmSeal can come in either order; each stores a target string, flashes its seal and
 * colours its text and flare. Once both have run, SetReady makes the panel clickable, shows the
 * button, starts the focus rotation and unlocks the password step of the internal console if it
 * isn't ready. OnClick launches the app with both targets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PasswordLauncher : MonoBehaviour {

    public CanvasGroup userSeal;
    public CanvasGroup hvmSeal;
    public CanvasGroup btn;
    public Text userText;
    public Text hvmText;
    public RawImage userFlare;
    public RawImage hvmFlare;
    public RawImage icon;
    public AutoRotate focus;
    public RawImage circle;
    public Text btnText;
    public PasswordAttack pwApp;

    public AudioSource audioSrc;

    private string userTarget;
    private string hvmTarget;
    private bool userUnlocked;
    private bool hvmUnlocked;

    private char textSeparator = '/';

    /// <summary>
    /// Both start white; Start replaces colorActive with the theme's base colour through
    /// RefreshTheme.
    /// </summary>
    private Color colorNormal = Color.white;
    private Color colorActive = Color.white;

    // Use this for initialization
    void Start()
    {
		RefreshTheme (GameController.GetInstance ().theme);
	}

    public void UnlockHvmSeal(string t)
    {
        hvmTarget = t;
        hvmUnlocked = true;
        DOTween.Kill(hvmSeal);
        // Three yoyo loops from the current alpha end at 1, giving a brief flicker.
        hvmSeal.DOFade(1f, 0.05f).SetLoops(3, LoopType.Yoyo);
        SetHvmActive();
        CheckStatus();
    }

    public void UnlockUserSeal(string t)
    {
        userTarget = t;
        userUnlocked = true;
        DOTween.Kill(userSeal);
        userSeal.DOFade(1f, 0.05f).SetLoops(3, LoopType.Yoyo);
        SetUserActive();
        CheckStatus();
    }

    public void CheckStatus()
    {
        if(hvmUnlocked && userUnlocked)
        {
            SetReady();
        }
    }

    public void SetReady()
    {
        GetComponent<CanvasGroup>().interactable = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        btn.alpha = 1;
        focus.GetComponent<RawImage>().color = colorActive;
        focus.StartRotation();
        btnText.color = colorActive;
        if (!ARController.GetInstance().hivemindView.internalGraph.GetComponent<InternalConsole>().isReady)
        {
            ARController.GetInstance().hivemindView.internalGraph.GetComponent<InternalConsole>().UnlockPassword();
        }
    }

    public void SetHvmActive()
    {
        hvmText.color = colorActive;
        hvmFlare.color = colorActive;
    }

    public void SetUserActive()
    {
        userText.color = colorActive;
        userFlare.color = colorActive;
    }

    /// <summary>
    /// Hover tweens the icon colour and a 1.2× scale with overshoot, tints the circle and plays the
    /// sound. Leave returns to colorNormal and scale 1 with a bounce. Tweens on each target are
    /// killed before new ones start.
    /// </summary>
    public void OnMouseOver()
    {

        DOTween.Kill(icon);
        icon.DOColor(colorActive, 0.2f);

        DOTween.Kill(icon.transform);
        icon.transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.2f).SetEase(Ease.OutBack);



        DOTween.Kill(circle);
        circle.DOColor(colorActive, 0.2f);
        audioSrc.Play();
    }

    public void OnMouseLeave()
    {
        DOTween.Kill(icon);
        icon.DOColor(colorNormal, 0.2f);

        DOTween.Kill(icon.transform);
        icon.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBounce);

        DOTween.Kill(circle);
        circle.DOColor(colorNormal, 0.2f);
    }

    public void OnClick()
    {
        PasswordAttack pw = AppManager.GetInstance().LaunchApp(pwApp) as PasswordAttack;

        // hvmTarget must be set by now, since Contains is called on it. A target with "/" loses
        // its first segment: "a/b/c" splits to [a,b,c], drops a and becomes "/b/c". "/x/y" splits
        // to ["",x,y] and stays "/x/y". Targets without "/" pass unchanged.
        if(hvmTarget.Contains("/"))
        {
            // Split the string into substrings.
            List<string> spl = new List<string>(hvmTarget.Split(textSeparator));
            //RemoveAt accepts an int for the array element ID.
            spl.RemoveAt(0);

            // Rebuild a string containing the separate fragments.
            string newString = "/"+string.Join("/", spl.ToArray());
            Debug.Log(newString);
            pw.AutoInit(newString, userTarget);
        }
        else
        {
            pw.AutoInit(hvmTarget, userTarget);
        }

    }

	public void RefreshTheme(Theme t)
	{
        // Stored first, so the Set...Active calls below and later hovers use the new theme colour;
        // only parts already unlocked are recoloured.
        colorActive = t.baseColor;

		if(userUnlocked)
		{
			SetUserActive ();
		}
		if(hvmUnlocked)
		{
			SetHvmActive ();
		}
		if(userUnlocked && hvmUnlocked)
		{
			focus.GetComponent<RawImage> ().color = colorActive;
		}
	}
}
