/*
 * File-browser app window that gates access behind OS detection and then a login step. Pressing
 * Enter calls DetectOS, which chooses SMB or SCP from the active network's technology label. It
 * then runs a loader, and on completion DetectOsResult broadcasts LoadUI and starts FadeLogin.
 * FadeLogin sets loginAccepted and calls the virtual LoadInventory. OnDisconnect reverses this: it
 * fades both panels out, resets colours and gauges, clears the inventory and destroys all folder
 * objects. Much of the timing depends on coroutines and DOTween loops overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using System.Diagnostics;
using Ookii.Dialogs;
using DG.Tweening;
using UnityEngine.Video;
using UnityEngine.EventSystems;
using VacuumShaders.TheAmazingWireframeShader;
using Debug = UnityEngine.Debug;

public class FileBrowser : App
{
    /// <summary>
    /// SMB is chosen for Windows networks and SCP for Linux; DetectOS sets this field before
    /// loading.
    /// </summary>
    public enum DriveSetting {SCP, SMB}
    public DriveSetting driveSetting;
   
    [Header("Drive Template Settings")]
    public HydraTerminal terminalRef;
    public bool isInTemplate = false;
    public TextAsset scpDataAsset;
    public FoldersManager folderManagerRef;
    public InputField[] inputs;
    public InputField uInput;
    public InputField pInput;
    public InputField sInput;
    public Text serverTxt;
    public Text userTxt;
    public Text passwordTxt;
    public Text userNameText;
    public Text disconnectTxt;
    public Text storageTxt;
    public Text speedTxt;

    public CanvasGroup fileGrp;
    public CanvasGroup loginGrp;
    public CanvasGroup warningGrp;
    public CanvasGroup errorGrp;
    public CanvasGroup sshInventoryGrp;
    public CanvasGroup serverGrp;
    public CanvasGroup noItemsGrp;
    public CanvasGroup itemsGrp;
    public CanvasGroup detectingOsGrp;
    public CanvasGroup cannotDetectOSGrp;

    public CanvasFader connectionOptions;

    EventSystem system;
    public AudioSource audioSrc;

    public CanvasGroup[] loginfadeIn;
    public CanvasGroup[] fileFadeIn;

    public JSONNode scpData;

    public GameObject connectbtn;
    public bool isLinux;
    public bool isWindow;
    /// <summary>
    /// Stays false until FadeLogin finishes. It decides whether Tab navigates and whether Enter
    /// starts detection.
    /// </summary>
    public bool loginAccepted;

    public string currentUrl;
    public string currentPackage;

    public ProgressCircle storageCircle;
    public ProgressCircle networkCircle;
    public RawImage rectangleHost;
    public RawImage inputHostBg;
    public Transform itemTransform;

    /// <summary>
    /// Captured in FadeInFile and copied into credentials by AddToCaseFile; it stays null if that
    /// coroutine has not yet run.
    /// </summary>
    string proxy;

    public GenericLoader detectingLoader;

    public ConnectionHandler[] connections;

    public override void Start()
    {
        system = EventSystem.current;
        // Both gauges start empty until a session fills them.
        storageCircle.SetValue(0f, 0f, 0);
        networkCircle.SetValue(0f, 0f, 0);
        audioSrc.Play();

        base.Start();
    }

    public void Update()
    {
        // Tab moves to the selectable below the current one, only once login is accepted. If the
        // current object has no Selectable component, GetComponent returns null and the call
        // fails.
        if (window.hasFocus && window.isVisible && !ScreenLocker.GetInstance().isScreenLocked && loginAccepted)
        {
            if (Input.GetKeyDown(KeyCode.Tab) && system.currentSelectedGameObject)
            {
                Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
                if (next != null)
                {
                    var inputfield = next.GetComponent<InputField>();
                    if (inputfield != null && !ScreenLocker.GetInstance().isScreenLocked)
                        inputfield.ActivateInputField();
                }
            }
        }
        else
        {
            // Otherwise, any focused input pulls focus to this window, so typing into it brings
            // the window forward.
            for (int i = 0; i < inputs.Length; i++)
            {
                if (inputs[i].isFocused)
                {
                    window.SetFocus();
                }
            }
        }

        if (window.hasFocus && window.isVisible && !ScreenLocker.GetInstance().isScreenLocked)
        {
            if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
            {
                // Enter only starts detection before login; afterwards it is ignored here.
                if (!loginAccepted)
                {
                    StartDetect();
                }
            }
        }
    }

    public void OnOpen(string savedS, string savedU, string savedP)
    {
        uInput.text = savedU;
        pInput.text = savedP;
        audioSrc.Play();
    }

    public virtual void OnDisconnect()
    {
        StartCoroutine(FadeOutFile());
        loginGrp.DOKill();
        // With three Yoyo loops the tween goes to 0, back to the start, then to 0, so it flickers
        // and ends hidden. The same pattern with 1 in FadeLogin ends visible.
        loginGrp.DOFade(0, 0.1f).SetLoops(3, LoopType.Yoyo);
        storageCircle.SetValue(0f, 0f, 0);
        networkCircle.SetValue(0f, 0f, 0);
        StartCoroutine(FadeOutLogin());
        serverTxt.text = string.Empty;
        // Cleared at once, so Tab and Enter behave as logged out even while the fade coroutines
        // are still running.
        loginAccepted = false;
        connectionOptions.GlitchOut(0f);

        specialBar.FadeOut(0f);

        errorGrp.alpha = 0f;
        warningGrp.GetComponent<RawImage>().color = Color.white;
        serverTxt.color = Color.white;
        rectangleHost.color = Color.white;
        inputHostBg.color = Color.white;


        ClearInventory();

        // Destroy is deferred to the end of the frame, so the lists are cleared afterwards to stop
        // later code from seeing objects that are being destroyed.
        if(folderManagerRef.savedFolders.Count > 0)
        {
            for (int i = 0; i < folderManagerRef.savedFolders.Count; i++)
            {
                Destroy(folderManagerRef.savedFolders[i].gameObject);
            }

            folderManagerRef.savedFolders.Clear();
        }

        if (folderManagerRef.folders.Count > 0)
        {
            for (int i = 0; i < folderManagerRef.folders.Count; i++)
            {
                Destroy(folderManagerRef.folders[i].gameObject);
            }

            folderManagerRef.folders.Clear();
        }
    }

    public void StartDetect()
    {
        DetectOS();
    }

    /// <summary>
    /// The panel fades in after 0.2 s. loginAccepted and LoadInventory follow 0.2 s later, once the
    /// panel has faded in.
    /// </summary>
    IEnumerator FadeLogin()
    {
        yield return new WaitForSeconds(0.2f);
        loginfadeIn[0].GetComponent<TweenFade>().FadeIn(0);
        loginGrp.DOKill();
        loginGrp.DOFade(1, 0.1f).SetLoops(3, LoopType.Yoyo);
        loginGrp.interactable = true;
        loginGrp.blocksRaycasts = true;
        yield return new WaitForSeconds(0.2f);

        connectionOptions.GlitchIn(0f);

        loginAccepted = true;

        // The theme is applied again because OnDisconnect reset these graphics to white.
        RefreshTheme(GameController.GetInstance().theme);

        LoadInventory();
    }

    IEnumerator FadeOutLogin()
    {
        loginfadeIn[0].GetComponent<TweenFade>().FadeOut(0f);
        yield return new WaitForSeconds(0.1f);
        loginGrp.DOKill();
        loginGrp.DOFade(0, 0.1f).SetLoops(3, LoopType.Yoyo);
        loginGrp.interactable = false;
        loginGrp.blocksRaycasts = false;

    }

    /// <summary>
    /// The two file panels appear in sequence, 0.2 s apart, each with a sound. The proxy is then
    /// read and the activity is logged.
    /// </summary>
    IEnumerator FadeInFile()
    {
        yield return new WaitForSeconds(0.2f);
        fileFadeIn[0].GetComponent<TweenFade>().FadeIn(0f);
        audioSrc.Play();
        yield return new WaitForSeconds(0.2f);
        fileFadeIn[1].GetComponent<TweenFade>().FadeIn(0f);
        audioSrc.Play();

        RefreshTheme(GameController.GetInstance().theme);
        

        proxy = TurbineC2Registry.GetInstance().GetProxy();

        specialBar.FadeIn(0f, 0f);

        CaseFile.GetInstance().RegisterActivity("filebrowser");
    }

    IEnumerator FadeOutFile()
    {
        fileFadeIn[0].GetComponent<TweenFade>().FadeOut(0f);
        yield return new WaitForSeconds(0.1f);
        fileFadeIn[1].GetComponent<TweenFade>().FadeOut(0f);
    }

    public void DetectOS()
    {
        bool canDetect = false;

        // Without an active network, or when its label is neither "Windows" nor "Linux"
        // (case-sensitive), detection fails and CannnotDetect shows its message for one second.
        if(TurbineC2Registry.GetInstance().activeNetwork != null)
        {
            if(TurbineC2Registry.GetInstance().activeNetwork.technology.text == "Windows")
            {
                driveSetting = DriveSetting.SMB;
                canDetect = true;
            }
            else if(TurbineC2Registry.GetInstance().activeNetwork.technology.text == "Linux")
            {
                driveSetting = DriveSetting.SCP;
                canDetect = true;
            }
        }

        if(canDetect)
        {
            detectingOsGrp.GetComponent<TweenFade>().FadeIn(0f);
            detectingOsGrp.alpha = 1f;

            // DetectOsResult is passed as the callback, so the login step starts only after the
            // loader finishes.
            detectingLoader.StartLoading(1f, 0f, 0f, DetectOsResult);
        }
        else
        {
            StartCoroutine(CannnotDetect());
        }
    }

    public void DetectOsResult()
    {
        // BroadcastMessage reaches this object and all its children. DontRequireReceiver avoids an
        // error when none define LoadUI.
        gameObject.BroadcastMessage("LoadUI", SendMessageOptions.DontRequireReceiver);
        detectingOsGrp.GetComponent<TweenFade>().FadeOut(0f);

        StartCoroutine(FadeLogin());
    }

    IEnumerator CannnotDetect()
    {
        cannotDetectOSGrp.GetComponent<TweenFade>().FadeIn(0f);
        yield return new WaitForSeconds(1f);

        cannotDetectOSGrp.GetComponent<TweenFade>().FadeOut(0f);
    }

    /// <summary>
    /// Editing an input clears the error state: the message is hidden, the warning graphic goes
    /// back to white, and its alpha flickers at a low level.
    /// </summary>
    public void ValueChange()
    {
        warningGrp.DOKill();
        warningGrp.DOFade(0.1f, 0.1f).SetLoops(3, LoopType.Yoyo);
        errorGrp.alpha = 0f;
        errorGrp.GetComponent<Text>().color = GameController.GetInstance().theme.errorColor;
        warningGrp.GetComponent<RawImage>().color = Color.white;
    }

    /// <summary>
    /// The error is shown by flickering the warning graphic and tinting it and the message with the
    /// theme's error colour.
    /// </summary>
    public void OnError()
    {
        warningGrp.DOKill();
        warningGrp.DOFade(0.65f, 0.1f).SetLoops(3, LoopType.Yoyo);
        errorGrp.alpha = 1f;
        errorGrp.GetComponent<Text>().color = GameController.GetInstance().theme.errorColor;
        warningGrp.GetComponent<RawImage>().color = GameController.GetInstance().theme.errorColor;
    }

    public void RefreshTheme(Theme t)
    {
        warningGrp.GetComponent<RawImage>().color = t.baseColor;
        serverTxt.color = t.baseColor;
        rectangleHost.color = t.baseColor;
        inputHostBg.color = t.baseColor;
    }

    /// <summary>
    /// Both coroutines run at once: the login panel fades out while the file panels fade in after
    /// their 0.2 s delays.
    /// </summary>
    public void FadeFileBrowser()
    {
        StartCoroutine(FadeOutLogin());
        StartCoroutine(FadeInFile());
    }

    /// <summary>
    /// Empty here; subclasses supply the listing. FadeLogin calls it once login is accepted, and
    /// OnDisconnect calls ClearInventory.
    /// </summary>
    public virtual void LoadInventory()
    {
    }

    public virtual void ClearInventory()
    {
    }

    public void AddToCaseFile()
    {
        PlayerCaseFileCredentials p = new PlayerCaseFileCredentials();
        // For server "srv01" and user "admin", the uid is "srv01@admin", and the user name fills
        // both targetName and username.
        p.uid = sInput.text + "@" + uInput.text;
        p.targetName = uInput.text;
        p.username = uInput.text;
        p.password = pInput.text;
        p.url = sInput.text;
        p.proxy = proxy;
        p.type = "filebrowser";
        p.isNew = true;

        CaseFileVignette.GetInstance().AddCredentials(p, false);
    }
}
