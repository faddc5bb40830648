/*
 * Runs the host scan and authentication steps of a terminal screen. StartScan reads the active
 * network's address and fetches a JSON file named after it. A non-null reply is parsed, starts the
 * terminal's scan log and a 5-second loader. When the loader ends, a broadcast reaches
 * InstanciateHosts, which builds one CobaltHost row per entry of data.hosts. ScanHosts then walks
 * the rows and unlocks each one the player's level allows, while ClearHost destroys them for a new
 * run; data, hosts, hasScanned and hasUser carry state between these steps.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CobaltHostList : CobaltModule
{
    public CobaltStrike terminalRef;

    public RawImage iconScan;
    public RawImage circleOver;
    public Text scanTxt;
    public CanvasGroup scanGrp;
    public CanvasGroup hostGrp;
    public CanvasGroup bgHost;
    public CanvasGroup overCircleGrp;
    private string vpn;

    public CobaltHost hostObjectRef;
    private bool hasScanned = false;
    private bool hasUser = false;
    public Scrollbar scrollBarRef;

    private string jsonRef;
    private SimpleJSON.JSONNode data;
    
    public List<CobaltHost> hosts = new List<CobaltHost>();
    public Transform hostTransform;
    public Transform btnHostTransform;

    public GenericLoader scanLoader;
    void Start()
    {
		RefreshTheme (GameController.GetInstance ().theme);
    }
   
    void Update()
    {
        
    }

    public void RefreshTheme(Theme t)
    {
		iconScan.color = t.baseColor;
		scanTxt.color = t.baseColor;
    }

    #region Scan

    public void StartScan()
    {
        // Without an active network the terminal reports there is nothing to scan and no request
        // is made.
        if(TurbineC2Registry.GetInstance().activeNetwork != null)
        {
            if(TurbineC2Registry.GetInstance().activeNetwork != null)
            {
                vpn = TurbineC2Registry.GetInstance().activeNetwork.address.text;
            }
            else
            {
                terminalRef.NoScanToHost();
                return;
            }
            MediaLoader.GetInstance().GetString(MediaLoader.GetInstance().GetBucket() + "Cobalt/" + vpn + ".json", GetVpn, null);
        }
        else
        {
            terminalRef.NoScanToHost();
            return;
        }
        
    }

    private void GetVpn(string s)
    {
        // A null reply does nothing: no parse, no scan log and no loader.
        if(s != null)
        {
            jsonRef = s;
            data = SimpleJSON.JSON.Parse(jsonRef);
            StartCoroutine(terminalRef.StartScanHost(data));
            scanLoader.StartLoading(5, 0, 0, AfterLoading);
        }
        
    }

    void AfterLoading()
    {
        // BroadcastMessage reaches InstanciateHosts on components in the terminal's hierarchy;
        // DontRequireReceiver means no error if none has it.
        terminalRef.BroadcastMessage("InstanciateHosts", SendMessageOptions.DontRequireReceiver);
        scanGrp.GetComponent<TweenFade>().FadeOut(0);
    }
    #endregion
    #region APPS
    public void InstanciateHosts()
    {
        StartCoroutine(DelayInstanciateHost());
    }

    /// <summary>
    /// Shows the host panel and scrollbar and turns off input on the hover circle, then creates one
    /// row per host 0.2 s apart, so 8 hosts take about 1.6 s. Each row copies ip, level-required
    /// and Name, and shows "-" as credentials.
    /// </summary>
    IEnumerator DelayInstanciateHost()
    {
        hostGrp.alpha = 1;
        scrollBarRef.GetComponent<CanvasGroup>().alpha = 1;
        scrollBarRef.GetComponent<CanvasGroup>().blocksRaycasts = true;
        scrollBarRef.GetComponent<CanvasGroup>().interactable = true;
        overCircleGrp.interactable = false;
        overCircleGrp.blocksRaycasts = false;

        if(data["data"]["hosts"].AsArray.Count > 5)
        {
            ScrollBarAnim();
        }

        foreach (SimpleJSON.JSONNode n in data["data"]["hosts"].AsArray)
        {
            CobaltHost h = Instantiate(hostObjectRef);
            h.transform.SetParent(hostTransform, false);
            h.gameObject.SetActive(true);

            h.hostTxt.text = n["ip"].Value;
            h.levelRequired = n["level-required"].AsInt;
            h.nameTxt.text = n["Name"].Value;
            h.credentialsTxt.text = "-";
            h.setInitialActions(n);

            hosts.Add(h);
            yield return new WaitForSeconds(0.2f);
        }

        // Setting hasScanned turns the hover handlers into no-ops; SortUsers is broadcast only
        // after every row exists.
        hasScanned = true;

        terminalRef.BroadcastMessage("SortUsers", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Sets the scrollbar to 1, then eases its value to 0 over 2.5 s with InQuad, slow at first.
    /// </summary>
    public void ScrollBarAnim()
    {
        scrollBarRef.value = 1;
        Debug.Log("scroll anim");
        

        DOTween.Kill(scrollBarRef);
        DOTween.To(() => scrollBarRef.value, (newValue) => scrollBarRef.value = newValue, 0, 2.5f).SetEase(Ease.InQuad); 
    }

    public void ScanHosts()
    {
        StartCoroutine(AnimHost());
    }
    #endregion
    #region Hovers
    /// <summary>
    /// Hover feedback applies only before the list is filled. Enter shows a faint background, stops
    /// the button pulse and fades the circle in; exit undoes all three.
    /// </summary>
    public void OnOverHosts()
    {
        if(!hasScanned)
        {
            bgHost.alpha = 0.05f;
            btnHostTransform.GetComponent<Pulse>().StopPulse();

            DOTween.Kill(circleOver.GetComponent<CanvasGroup>());
            circleOver.GetComponent<CanvasGroup>().DOFade(1, 0.2f).SetLoops(1, LoopType.Yoyo);
        }
    }

    public void OnExitHosts()
    {
        if (!hasScanned)
        {
            bgHost.alpha = 0;
            btnHostTransform.GetComponent<Pulse>().StartPulse();

            DOTween.Kill(circleOver.GetComponent<CanvasGroup>());
            circleOver.GetComponent<CanvasGroup>().DOFade(0, 0.2f).SetLoops(1, LoopType.Yoyo);
        }
    }
    #endregion

    #region AuthentificationSection
    /// <summary>
    /// Logs an attempt per host every 0.2 s. A host unlocks when levelRequired is at most the
    /// current level, e.g. at level 3 hosts needing 0–3 succeed and one needing 4 fails. The first
    /// success sets hasUser, so later passes first start a refresh that deactivates the rows one by
    /// one alongside this loop. The pass ends with a new line and StopProcessing.
    /// </summary>
    IEnumerator AnimHost()
    {

        if(hasUser)
        {
            RefreshHosts();
        }

        if(hosts.Count > 5)
        {
            ScrollBarAnim();
        }

        //STARTING ANIM TO INSPECT HOSTS
        foreach (CobaltHost h in hosts)
        {
            terminalRef.terminal.InsertLog("Trying authentification on host " + h.hostTxt.text + "...");
            yield return new WaitForSeconds(0.2f);

            if (h.levelRequired <= terminalRef.GetCurrentLvl())
            {
                h.ActivateHost(terminalRef.authRef.usernameTxt.text);
                h.SetLevel(terminalRef.GetCurrentLvl());
                h.setUnlockActions();

                terminalRef.terminal.InsertLog("Authentification successful.");
                if(!hasUser)
                {
                    hasUser = true;
                }
                yield return new WaitForSeconds(0.2f);
            }
            else
            {
                terminalRef.terminal.InsertLog("Authentification failed");
                yield return new WaitForSeconds(0.2f);
            }

        }

        terminalRef.terminal.NewLine();
        terminalRef.terminal.StopProcessing();
    }

    public void RefreshHosts()
    {
        StartCoroutine(DelayRefresh());
    }

    IEnumerator DelayRefresh()
    {
        foreach (CobaltHost h in hosts)
        {
            h.DeactivateHost();
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Destroys every row, empties the list and resets hasUser, then makes the scan panel and hover
    /// circle visible and clickable again; hasScanned is not changed here.
    /// </summary>
    public void ClearHost()
    {
        for(int i = 0; i < hosts.Count; i++)
        {
            Destroy(hosts[i].gameObject);
        }

        hosts.Clear();
        hasUser = false;
        

        scanGrp.alpha = 1f;
        scanGrp.interactable = true;
        scanGrp.blocksRaycasts = true;

        overCircleGrp.interactable = true;
        overCircleGrp.blocksRaycasts = true;
    }
    #endregion
}
