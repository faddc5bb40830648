/*
 * Drives a man-in-the-middle screen through fixed stages: picking a proxy with SetVPN, scanning
 * for hosts, choosing one host from each of two lists, choosing an attack, then listening.
 * ScanForHosts runs a three-second progress bar while fetching a JSON config for the current
 * proxy. A missing, empty or failed config fills both lists with ten random addresses instead.
 * StartListening succeeds only when a config is loaded and the selected hosts match its victim and
 * router. It then replays the config's activity script once per second, broadcasting video and URL
 * events, and loops while listening stays on. Switching the proxy to localhost tears all progress
 * down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using DG.Tweening;

public class ManInTheMiddleView : ARView
{
    /// <summary>
    /// isScanned, isTarget, isReady and isListening record how far the user has got. SetVPN and
    /// Open read them to rebuild the matching UI.
    /// </summary>
    [Header("MitM View Config")]
    public bool isScanned = false;
    public bool isTarget = false;
    public bool isReady = false;
    public bool isListening = false;
    public HostItem target1, target2;
    public AttackItem mitm;
    public string vpn;
    [Header("MitM View Components")]
    public AudioSource audioSrc;
    public ManInTheMiddleHostsData hostsData;
    public HostList hostList1, hostList2;
    public Flash warning, error;
    public CanvasFader scanner, scanBtn, scanProgressBar, labels, attacks, startBtn, abortBtn, listeners, targetMsg;
    public ProcessingWheel processWheel;
    public Image scanProgress;
    public Text vpnLabel;
    public List<AttackItem> attackItems;
    public Pulse icon;
    public LineDrawer lineDrawer;
    /// <summary>
    /// Holds the "data" node parsed from hostConfig. Both stay null until a config loads, and both
    /// are cleared whenever the proxy changes.
    /// </summary>
    public SimpleJSON.JSONNode data;
    public string hostConfig;
    public Pulse activityPulse;
    [Header("MitM Activity")]
    public VideoClip videoFeed;
    public string videoUrlFeed;
    public string urlFeed;
    public List<string> urlFeeds;
    public Texture2D imageFeed;


    /// <summary>
    /// Set in Start, so GetInstance returns null before this component has started.
    /// </summary>
    private static ManInTheMiddleView instance;
    /// <summary>
    /// Keeps the running activity script so that RunActivityScript and StopListening can stop it.
    /// </summary>
    private IEnumerator coroutine;
    /// <summary>
    /// RefreshTheme overwrites colorActive with the theme colour; colorNormal is restored when
    /// listening stops.
    /// </summary>
    public Color colorNormal = Color.white, colorActive = Color.white;

    //-----------------------------------------------------------------

    public override void Start()
    {
        instance = this;
        if (activityPulse != null)
        {
            // The pulse stays hidden until RunActivityScript shows it.
            activityPulse.Hide();
        }
        base.Start();
    }

    public static ManInTheMiddleView GetInstance()
    {
        return instance;
    }


    //-----------------------------------------------------------------

    public override void Open()
    {
        FadeIn();
        AnalyticsController.GetInstance().TrackPageView("App/Man in the Middle");
        CameraController.GetInstance().ZoomAt(89f);
        hostList1.FadeIn();
        hostList2.FadeIn(0.4f);
        // Reopening while listening locks the lists and attacks again, so the targets cannot
        // change mid-capture.
        if (isListening)
        {
            hostList1.Lock();
            hostList2.Lock();
            attacks.Lock();
        }
        // SetVPN does nothing when the proxy is unchanged, so reopening keeps the current scan and
        // selections.
        SetVPN(TurbineC2Registry.GetInstance().GetProxy());
        audioSrc.Play();
        base.Open();
    }

    public override void Close(bool audio = false)
    {
        FadeOut();
        CameraController.GetInstance().ResetZoom();
        hostList1.FadeOut();
        hostList2.FadeOut(0);
        if (audio)
        {
            audioSrc.Play();
        }
        base.Close(audio);
    }

    //-----------------------------------------------------------------

    public void SetVPN(string v)
    {
        // Only a real change resets the loaded config, so the next scan fetches the config for the
        // new proxy.
        if (v != vpn)
        {
            vpn = v;
            vpnLabel.text = vpn;
            hostConfig = null;
            data = null;
            // Any proxy other than "localhost" restores the controls for the current stage: the
            // scan button if not yet scanned, otherwise the labels plus either the attacks or the
            // target prompt.
            if (vpn != "localhost")
            {
                error.StopFlash();
                warning.StopFlash();
                if (!isScanned)
                {
                    scanner.GlitchIn(0);
                    scanBtn.GlitchIn();
                }
                else
                {
                    labels.GlitchIn(0);
                    if (isTarget)
                    {
                        attacks.GlitchIn(0);
                        targetMsg.GlitchOut(0);
                    }
                    else
                    {
                        targetMsg.GlitchIn(0);
                    }
                }
            }
            else
            {
                // For localhost, a warning flashes and every stage is undone: the lines, flags,
                // listening, lists, selected hosts and chosen attack.
                error.StopFlash();
                warning.StartFlash();
                scanner.GlitchOut(0);
                targetMsg.GlitchOut(0);
                labels.GlitchOut(0);
                attacks.GlitchOut(0);
                lineDrawer.ClearLines();
                isScanned = false;
                isTarget = false;
                isReady = false;
                StopListening();
                startBtn.GlitchOut(0);
                hostList1.ClearList();
                hostList2.ClearList();
                target1 = null;
                target2 = null;
                mitm = null;
            }
        }
    }

    //-----------------------------------------------------------------

    public void ScanForHosts()
    {
        scanBtn.GlitchOut(0);
        scanProgressBar.GlitchIn();
        scanProgress.fillAmount = 0;
        // Killing the earlier tween lets a repeated scan restart the bar from zero instead of
        // stacking two tweens.
        scanProgress.DOKill();
        // The bar finishes after 3 s no matter when the download returns, so HostScanComplete can
        // run before or after hosts arrive.
        scanProgress.DOFillAmount(1, 3).OnComplete(HostScanComplete);

        // The path is bucket + "MITM/Scripts/" + proxy + ".json". For example, proxy "alpha"
        // requests MITM/Scripts/alpha.json.
        MediaLoader.GetInstance().GetString(MediaLoader.GetInstance().GetBucket() + "MITM/Scripts/" + vpn + ".json", GetHostConfig, OnHostError);
    }

    // PARSING DES DONNEES

    private void GetHostConfig(string s)
    {

        // An empty response is handled like an error. hostConfig and data then stay null, so
        // StartListening will refuse on that proxy.
        if (!string.IsNullOrEmpty(s))
        {
            hostConfig = s;
            data = SimpleJSON.JSON.Parse(hostConfig)["data"];
            hostsData.Init(data["hosts"]);
        }
        else
        {
            GetRandomData();
        }
    }
    private void GetRandomData()
    {
        // Random.Range with int bounds excludes the upper value, so rand is 0 or 1 and picks one
        // of two address ranges.
        int nbr = 10;
        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            List<string> myRandomIp = RandomIpGenerator.GetRandomIps(nbr, 192, 168, 1, 1, 254);

            for (int i = 0; i < nbr; ++i)
            {

                // Both lists receive the same ten addresses, pushed 0.3 s apart, so the tenth
                // appears after 2.7 s.
                hostList1.PushHost(myRandomIp[i], "Private", i * 0.3f);
                hostList2.PushHost(myRandomIp[i], "Private", i * 0.3f);

            }
        }
        else
        {
            List<string> myRandomIp = RandomIpGenerator.GetRandomIps(nbr, 10, 22, 3, 1, 254);

            for (int i = 0; i < nbr; ++i)
            {

                hostList1.PushHost(myRandomIp[i], "Private", i * 0.3f);
                hostList2.PushHost(myRandomIp[i], "Private", i * 0.3f);

            }
        }
    }

    private void OnHostError(string e)
    {
        GetRandomData();
    }

    public void HostScanComplete()
    {
        scanProgressBar.GlitchOut();
        scanner.GlitchOut();
        labels.GlitchIn();
        targetMsg.GlitchIn(0.2f);
        // isScanned becomes true only when the progress bar completes.
        isScanned = true;
    }

    //-----------------------------------------------------------------

    public void RefreshTheme(Theme t)
    {
        scanProgress.color = t.baseColor;
        colorActive = t.baseColor;
        // The icon takes the new colour only while listening, because otherwise it shows
        // colorNormal.
        if (isListening)
        {
            icon.GetComponent<Image>().color = colorActive;
        }
    }

    //-----------------------------------------------------------------

    public void CheckTargets()
    {
        error.StopFlash();
        // Both lists must have a selection. If either one is missing, the attacks are hidden and
        // any chosen attack is cleared.
        target1 = hostList1.GetSelectedTarget();
        target2 = hostList2.GetSelectedTarget();
        if (target1 != null && target2 != null)
        {
            isTarget = true;
            attacks.GlitchIn();
            targetMsg.GlitchOut();
        }
        else
        {
            isTarget = false;
            attacks.GlitchOut();
            UnselectAttack();
            targetMsg.GlitchIn(0.2f);
        }
    }

    //-----------------------------------------------------------------

    public void SelectAttack(AttackItem a)
    {
        error.StopFlash();
        mitm = a;
        isReady = true;
        foreach (AttackItem item in attackItems)
        {
            if (item == a)
            {
                item.Select();
                // The line ends at the item's anchored position shifted by a fixed offset. An item
                // at (100, 0) gives (-240, 400).
                Vector2 pos = new Vector2(-340, 400) + item.GetComponent<RectTransform>().anchoredPosition;
                lineDrawer.DrawLine("attack-line", new Vector2(0, 0), pos);
            }
            else
            {
                item.Unselect();
            }
        }
        // The start button appears only after an attack is chosen, and UnselectAttack hides it
        // again.
        startBtn.GlitchIn();
    }

    //-----------------------------------------------------------------

    public void UnselectAttack()
    {
        mitm = null;
        isReady = false;
        foreach (AttackItem item in attackItems)
        {
            item.Unselect();
        }
        // The key matches the one DrawLine used in SelectAttack, so only the attack line is
        // removed.
        lineDrawer.RemoveLine("attack-line");
        startBtn.GlitchOut();
    }

    //-----------------------------------------------------------------

    public void StartListening()
    {

        bool canHost = false;
        if (hostConfig != null && data != null)
        {
            // The comparison is an exact string match, and it depends on the list: the first list
            // must hold the victim and the second the router, so swapped picks fail.
            if (target1.ip == data["config"]["victim"].Value && target2.ip == data["config"]["router"].Value)
            {
                canHost = true;
                // The activity script starts and the case file records "mitm" before the UI
                // switches to listening.
                RunActivityScript();

                CaseFile.GetInstance().RegisterActivity("mitm");
            }

        }
        // On failure only the error flashes, and the UI and state stay at the ready stage.
        if (!canHost)
        {
            error.StartFlash();
            return;
        }

        isListening = true;
        startBtn.GlitchOut();
        abortBtn.GlitchIn();
        listeners.GlitchIn();
        processWheel.FadeIn();
        icon.StartPulse();
        icon.GetComponent<Image>().color = colorActive;
        hostList1.Lock();
        hostList2.Lock();
        attacks.Lock();

    }


    public void StopListening()
    {
        isListening = false;
        abortBtn.GlitchOut();
        listeners.GlitchOut();
        startBtn.GlitchIn();
        processWheel.FadeOut();
        icon.StopPulse();
        icon.GetComponent<Image>().color = colorNormal;
        hostList1.Unlock();
        hostList2.Unlock();
        attacks.Unlock();

        // Stopping the script coroutine ends any further URL and video broadcasts.
        if (coroutine != null)
            StopCoroutine(coroutine);

        if (videoFeed != null)
        {
            // DontRequireReceiver lets the broadcast reach every object under AppManager without
            // an error when none handles it.
            AppManager.GetInstance().gameObject.BroadcastMessage("StopPlayingVideo", SendMessageOptions.DontRequireReceiver);
            videoFeed = null;
        }
        urlFeed = string.Empty;

        if (activityPulse != null)
            activityPulse.Hide();
    }

    public void RunActivityScript()
    {
        // Any earlier script is stopped first, so only one replay runs at a time.
        if (coroutine != null)
            StopCoroutine(coroutine);
        if (hostConfig != null && data != null)
        {
            // The coroutine receives the activityScript array and the loop length from
            // loop_duration, read as an int number of seconds.
            coroutine = ActivityRunTime(data["activityScript"], data["loop_duration"].AsInt);
            StartCoroutine(coroutine);
            activityPulse.Show();
        }
        else
        {
            Debug.LogError("Undefined Activity Script for this host...");
        }


    }

    IEnumerator ActivityRunTime(SimpleJSON.JSONNode dataReceived, int totalTime)
    {

        int timer = 0;
        urlFeeds.Clear();
        bool hasActivatedVideo = false;
        // Each pass is one second. Every activity whose timeEvent equals the current second fires.
        // With loop_duration 30, seconds 0 to 29 run, so an event at 30 never fires.
        while (totalTime > timer)
        {
            foreach (SimpleJSON.JSONNode activity in dataReceived.AsArray)
            {

                if (activity["timeEvent"].AsInt == timer)
                {
                    // hasActivatedVideo is local to this coroutine run, so only the first video of
                    // each loop is requested and the next loop can request it again.
                    if (activity["video"].Value != string.Empty && !hasActivatedVideo)
                    {
                        hasActivatedVideo = true;
                        GetVideoUrl(MediaLoader.GetInstance().GetBucket() + "MITM/Medias/" + activity["video"].Value + ".mp4");

                    }
                    if (activity["url"].Value != string.Empty)
                    {
                        urlFeed = activity["url"].Value;
                        var arguments = new Dictionary<string, string>();
                        arguments.Add("url", urlFeed);
                        arguments.Add("victim", data["config"]["victim"].Value);
                        arguments.Add("time", activity["timeEvent"].Value);
                        // Receivers get the URL, the configured victim and the event time as a
                        // string dictionary.
                        AppManager.GetInstance().gameObject.BroadcastMessage("ReceivePushURL", arguments, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            timer++;
            yield return new WaitForSeconds(1f);
        }
        // If still listening when the loop ends, the script restarts from second zero with a fresh
        // coroutine.
        if (isListening)
            RunActivityScript();
        else
        {
            Debug.Log("Not Connected");
            videoFeed = null;
            urlFeed = string.Empty;
            activityPulse.Hide();
        }

    }

    private void GetVideoUrl(string url)
    {
        if (url != string.Empty)
        {
            videoUrlFeed = url;
            Debug.Log(url);
            AppManager.GetInstance().gameObject.BroadcastMessage("PlayVideoUrlFeed", videoUrlFeed, SendMessageOptions.DontRequireReceiver);

        }
    }

}
