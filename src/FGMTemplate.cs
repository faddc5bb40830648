/*
 * Login-and-configure screen for a firewall host. SignIn builds a JSON path from the target and
 * asks MediaLoader for it, with GetFileJson as the callback. GetFileJson checks the credentials,
 * rebuilds the rule entries and swaps the login panel for home. ValidateConfig plays a one-second
 * progress fill, and ValidationComplete then registers a command for each interactable entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using DG.Tweening;

public class FGMTemplate : HydraTemplate
{
    [Header("FGM Settings")]
    public CanvasFader login;
    public CanvasFader home, background;
    public InputField targetInput, usernameInput, passwordInput;
    public AudioSource audioSrc;
    public CanvasFader loading;
    public Image loadingProgress;
    public Text errorMessage;

    public FGMConfigEntry newEntry;
    /// <summary>
    /// Holds the instantiated rows so that ClearEntries can destroy them before a new sign-in
    /// builds fresh ones.
    /// </summary>
    public List<FGMConfigEntry> entries;

    public Transform container;

    JSONNode data;

    string fileJson = string.Empty;

    public void SetTarget(string t)
    {
        targetInput.text = t;
    }

    public void SetUsername(string u)
    {
        usernameInput.text = u;
    }

    public void SetPassword(string p)
    {
        passwordInput.text = p;
    }

    public override void ActivateTemplate()
    {
        background.FadeIn(0f, 0);
        HideError();

        // When SetTarget, SetUsername and SetPassword have all been called beforehand, activation
        // signs in at once and skips the login form.
        if (!string.IsNullOrEmpty(targetInput.text) && !string.IsNullOrEmpty(usernameInput.text) && !string.IsNullOrEmpty(passwordInput.text))
        {
            SignIn();
        }
        else
        {
            login.GlitchIn(0.2f);
            audioSrc.Play();
        }

        base.ActivateTemplate();
    }

    public void SignIn()
    {
        HideError();

        if(string.IsNullOrEmpty(targetInput.text) || string.IsNullOrEmpty(usernameInput.text) || string.IsNullOrEmpty(passwordInput.text))
        {
            ShowError("Error: Missing required fields");
            return;
        }

        MediaLoader.GetInstance().GetString(MediaLoader.GetInstance().GetBucket() + "Hydra/FGM/" + targetInput.text.Replace("/", string.Empty) + ".json", GetFileJson, null);
    }

    void GetFileJson(string url)
    {
        if (fileJson == string.Empty)
        {
            ShowError("Error: Target Host not found");
            return;
        }

        // Both typed values must equal the stored credentials exactly, including case, before
        // anything is built.
        data = JSON.Parse(fileJson)["data"];
        if (usernameInput.text != data["credentials"]["username"].Value || passwordInput.text != data["credentials"]["password"].Value)
        {
            ShowError("Error: Invalid credentials");
            return;
        }

        // Generate entries
        ClearEntries();
        GenerateEntries(data["entries"]);

        login.GlitchOut(0f);
        home.GlitchIn(0.2f);
        audioSrc.Play();
    }

    public void GenerateEntries(JSONNode jsonEntries)
    {
        foreach(JSONNode d in jsonEntries.AsArray)
        {
            // Each row is parented with worldPositionStays false, so it takes the container's
            // layout instead of keeping the prefab's world position.
            FGMConfigEntry entry = Instantiate(newEntry);
            entry.transform.SetParent(container, false);
            entry.SetData(d);
            entries.Add(entry);
        }
    }

    public void ClearEntries()
    {
        foreach(FGMConfigEntry e in entries)
        {
            Destroy(e.gameObject);
        }

        entries.Clear();
    }

    public void LogOut()
    {
        login.GlitchIn(0.2f);
        home.GlitchOut(0f);
        audioSrc.Play();
    }

    public void ShowError(string e)
    {
        errorMessage.text = e;
        errorMessage.GetComponent<CanvasFader>().GlitchIn(0f);
    }

    public void HideError()
    {
        errorMessage.text = string.Empty;
        errorMessage.GetComponent<CanvasFader>().Hide();
    }

    public void ValidateConfig()
    {
        loadingProgress.fillAmount = 0f;
        loading.FadeIn(0f, 0);
        loadingProgress.DOKill();
        // DOKill stops an earlier fill; otherwise repeated clicks could finish and call
        // ValidationComplete more than once.
        loadingProgress.DOFillAmount(1f, 1f).SetEase(Ease.InOutQuad).OnComplete(ValidationComplete);
    }

    public void ValidationComplete()
    {
        loading.FadeOut(0f);

        foreach (FGMConfigEntry c in entries)
        {
            // Non-interactable entries are fully locked and would send only the command and
            // target, so they are skipped.
            if(c.interactable)
            {
                Dictionary<string, string> p = c.GetDataAsCommand();
                p.Add("target", targetInput.text);

                MissionCenter.GetInstance().RegisterSuccessfulCommand(p);
            }
        }
    }
}
