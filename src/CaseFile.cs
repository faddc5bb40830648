/*
 * Builds and refreshes a Unity UI panel that lists the credentials and documents in the player's
 * case file. The case file is keyed by the current mission chapter, or by the active zone's
 * address when the player is in the hivemind. Start registers the static instance and runs
 * InitializeCommandCenterUI, which picks that key and calls InitCaseFile. InitCaseFile destroys
 * earlier rows, instantiates one prefab per entry, sizes the scroll containers and sets the empty
 * markers. Open chooses between showing the content and flashing a no-mission warning. Rows call
 * back into the CheckToggle methods to refresh the tab flags.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// CaseFile shows the credentials, documents and resources collected for the active mission chapter or hivemind zone.
/// </summary>
public class CaseFile : ARView
{
    [Header("CaseFile Components")]
    public List<CaseFileNavItem> navItems;
    public CaseFileCredentials newCredentials;
    public CaseFileDocument newDocument;
    public CommandCenterMultiplayer multiplayerRef;
    public CommandCenterResources resourcesRef;
    public Transform credentialsContainer;
    public Transform documentContainer;
    public Image icon;
    public Text title;
    public GameObject emptyCredentials;
    public GameObject emptyDocuments;
    public AudioSource sectionAudio;
    public Scrollbar credentialsBar;
    public Scrollbar documentsBar;
    public CanvasGroup commandHeaderCG;
    public CanvasGroup commandInnerCG;
    public Flash noActiveMission;
    public AudioSource audioSrc;

    private PlayerCaseFile caseFile;
    /// <summary>
    /// Index into navItems of the tab selected after initialisation. InitCaseFile sets it to 1 when
    /// credentials exist and then to 2 when documents exist, so documents win when both are
    /// present. Out-of-range values fall back to 0.
    /// </summary>
    private int startSection;
    /// <summary>
    /// Set in Start. Rows reach the panel through GetInstance, so it stays null until this
    /// component has started.
    /// </summary>
    private static CaseFile instance;
    /// <summary>
    /// Spawned credential rows. RefreshFiles destroys and clears them, and the Add methods search
    /// them to skip repeats.
    /// </summary>
    private List<CaseFileCredentials> credentialsInventory = new List<CaseFileCredentials>();
    private List<CaseFileDocument> documentInventory = new List<CaseFileDocument>();


    public static CaseFile GetInstance()
    {
        return instance;
    }

    public override void Start()
    {
        // Must precede InitializeCommandCenterUI so that rows created there can later reach this
        // panel through GetInstance.
        instance = this;
        InitializeCommandCenterUI();
        base.Start();
    }

    public override void Open()
    {
        PlayerNotification.GetInstance().AnimOut();
        CameraController.GetInstance().ZoomAt(91f);
        FadeIn();
        AnalyticsController.GetInstance().TrackPageView("App/Case File");
        CameraController.GetInstance().ZoomAt(89f);
        audioSrc.Play();

        // Content is shown when a chapter is selected or the player is in the hivemind. Otherwise
        // the inner groups fade out and the no-active-mission flash starts.
        if (CaseFileVignette.GetInstance().chapter != null || PhotonController.GetInstance().isInHivemind)
        {
            ShowCaseFile();
        }
        else
        {
            HideCaseFile();
        }

        base.Open();
    }

    public void ShowCaseFile()
    {
        noActiveMission.StopFlash(true);
        Singleton<TweenController>.Instance.CanvasGroupFadeIn(commandHeaderCG);
        Singleton<TweenController>.Instance.CanvasGroupFadeIn(commandInnerCG);
    }

    public void HideCaseFile()
    {
        Singleton<TweenController>.Instance.CanvasGroupFadeOut(commandInnerCG);
        Singleton<TweenController>.Instance.CanvasGroupFadeOut(commandHeaderCG);
        noActiveMission.StartFlash();
    }

    public override void Close(bool audio = false)
    {
        CameraController.GetInstance().ResetZoom();
        FadeOut();
        CameraController.GetInstance().ResetZoom();

        if (audio)
        {
            audioSrc.Play();
        }

        base.Close(audio);
    }

    public override void FadeIn()
    {
        isVisible = true;
        base.FadeIn();
    }

    public override void FadeOut()
    {
        isVisible = false;
        base.FadeOut();
    }

    public void InitializeCommandCenterUI()
    {
        MissionChapter chapter = CaseFileVignette.GetInstance().chapter;

        // Chapter mode is used only outside the hivemind. In the hivemind the active zone's
        // address serves as both title and case file key, even if a chapter is also set. With
        // neither, caseFile and the rows stay as they were and only the tab is reselected.
        if (chapter != null && !PhotonController.GetInstance().isInHivemind)
        {
            icon.sprite = chapter.theater.iconTexture;
            title.text = chapter.chapterUID;
            caseFile = PlayerController.GetInstance().GetCaseFile(chapter.chapterUID);
            InitCaseFile();
        }
        else if (PhotonController.GetInstance().isInHivemind)
        {
            icon.sprite = HivemindView.GetInstance().globeLayer.activeZone.iconHivemind;
            title.text = HivemindView.GetInstance().globeLayer.activeZone.address;
            caseFile = PlayerController.GetInstance().GetCaseFile(HivemindView.GetInstance().globeLayer.activeZone.address);
            InitCaseFile();
        }

        // Guards the navItems[startSection] lookup in InitSection. For example, startSection 2
        // with only two tabs resets to 0.
        if (startSection >= navItems.Count)
        {
            startSection = 0;
        }

        // The tab is selected 0.5 s later, after InitCaseFile has had the chance to set
        // startSection.
        StartCoroutine("InitSection");
    }

    private IEnumerator InitSection()
    {
        yield return new WaitForSeconds(0.5f);
        SelectSection(navItems[startSection]);
    }

    public void InitCaseFile()
    {
        // Falls back to a fresh lookup when no case file came from InitializeCommandCenterUI or
        // SetCaseFile. Outside the hivemind this lookup needs a chapter.
        if (caseFile == null)
        {
            if (!PhotonController.GetInstance().isInHivemind)
            {
                caseFile = PlayerController.GetInstance().GetCaseFile(CaseFileVignette.GetInstance().chapter.chapterUID);
            }
            else
            {
                caseFile = PlayerController.GetInstance().GetCaseFile(HivemindView.GetInstance().globeLayer.activeZone.address);
            }
        }

        // All rows are destroyed first, so the checks below only skip entries that Equals one
        // already added in this pass.
        RefreshFiles();

        // credentials, one per row
        Vector2 containerSize = credentialsContainer.GetComponent<RectTransform>().sizeDelta;
        // Height is rebuilt from zero at 160 units per credential row. For example, five rows give
        // 800.
        containerSize.y = 0f;

        foreach (PlayerCaseFileCredentials item in caseFile.credentials)
        {
            bool isListed = credentialsInventory.Any(cred => cred.data.Equals(item));
            if (!isListed)
            {
                CaseFileCredentials credentials = Instantiate(newCredentials, credentialsContainer);
                credentials.SetData(item);
                credentialsInventory.Add(credentials);
                containerSize.y += 160f;
            }
        }

        // Minimum height is 620. Three rows (480) still give 620, while four rows give 640.
        if (containerSize.y < 620f)
        {
            containerSize.y = 620f;
        }

        credentialsContainer.GetComponent<RectTransform>().sizeDelta = containerSize;

        // documents, two per row
        containerSize = documentContainer.GetComponent<RectTransform>().sizeDelta;
        containerSize.y = 0f;
        // Counts items in the current two-item row, and height grows by 160 only when a row is
        // completed. For example, five documents add 320, because the fifth sits alone in an
        // unfinished row.
        int rowItems = 0;

        foreach (PlayerCaseFileDocument item in caseFile.documents)
        {
            bool isListed = documentInventory.Any(doc => doc.data.Equals(item));
            if (!isListed)
            {
                CaseFileDocument document = Instantiate(newDocument, documentContainer);
                document.SetData(item);
                documentInventory.Add(document);

                if (rowItems == 1)
                {
                    containerSize.y += 160f;
                    rowItems = 0;
                }
                else
                {
                    rowItems++;
                }
            }
        }

        if (containerSize.y < 620f)
        {
            containerSize.y = 620f;
        }

        documentContainer.GetComponent<RectTransform>().sizeDelta = containerSize;

        // Resource rows were cleared by RefreshFiles before this call.
        resourcesRef.InitResources();

        if (credentialsInventory.Count == 0)
        {
            emptyCredentials.SetActive(true);
        }
        else
        {
            emptyCredentials.SetActive(false);
            // The documents check runs afterwards, so a non-empty document list overrides this
            // with section 2. If both lists are empty, startSection keeps its previous value.
            SetStartSection(1);
        }

        if (documentInventory.Count == 0)
        {
            emptyDocuments.SetActive(true);
        }
        else
        {
            emptyDocuments.SetActive(false);
            SetStartSection(2);
        }

        // Share buttons are only switched on while in a Photon room.
        if (PhotonController.GetInstance().isInRoom)
        {
            ActivateSharing();
        }

        CheckToggleSectionNewFlagDocuments();
        CheckToggleSectionNewFlagCredentials();

        // Scroll bars are reset after the end of the frame, once layout has taken the new
        // container sizes.
        StartCoroutine("AdjustScroll");
        StartCoroutine("InitSection");
    }

    public IEnumerator AdjustScroll()
    {
        yield return new WaitForEndOfFrame();

        credentialsBar.value = 1f;
        documentsBar.value = 1f;
        resourcesRef.resourcesBar.value = 1f;

        credentialsBar.GraphicUpdateComplete();
        documentsBar.GraphicUpdateComplete();
        resourcesRef.resourcesBar.GraphicUpdateComplete();
    }

    public void AddCredentials(PlayerCaseFileCredentials cred)
    {
        bool isListed = false;
        Vector2 containerSize = credentialsContainer.GetComponent<RectTransform>().sizeDelta;

        // Matching here is by uid, unlike the Equals test in InitCaseFile. A repeat entry is not
        // added, but the existing row's stored isNew flag is cleared.
        foreach (CaseFileCredentials credentials in credentialsInventory)
        {
            if (credentials.data.uid == cred.uid)
            {
                isListed = true;
                credentials.data.isNew = false;
                break;
            }
        }

        if (!isListed)
        {
            CaseFileCredentials credentials = Instantiate(newCredentials, credentialsContainer);
            credentials.SetData(cred);
            credentialsInventory.Add(credentials);
            // Adds one 160-unit row to the current height. No 620 minimum applies here.
            containerSize.y += 160f;
        }

        if (credentialsInventory.Count == 0)
        {
            emptyCredentials.SetActive(true);
        }
        else
        {
            emptyCredentials.SetActive(false);
        }

        // The size is only written back once more than four rows exist. With four or fewer, the
        // container keeps its existing height.
        if (credentialsInventory.Count > 4)
        {
            credentialsContainer.GetComponent<RectTransform>().sizeDelta = containerSize;
            StartCoroutine("AdjustScroll");
        }
    }

    public void AddDocument(PlayerCaseFileDocument doc)
    {
        bool isListed = false;
        Vector2 containerSize = documentContainer.GetComponent<RectTransform>().sizeDelta;
        // The parity of the existing count tells whether the last row holds one document. For
        // example, three existing documents give 1, so the new one completes the row and adds 160.
        int rowItems = documentInventory.Count % 2;

        foreach (CaseFileDocument document in documentInventory)
        {
            if (document.data.uid == doc.uid)
            {
                isListed = true;
                document.data.isNew = false;
                break;
            }
        }

        if (!isListed)
        {
            CaseFileDocument document = Instantiate(newDocument, documentContainer);
            document.SetData(doc);
            documentInventory.Add(document);

            if (rowItems == 1)
            {
                containerSize.y += 160f;
                rowItems = 0;
            }
            else
            {
                rowItems++;
            }
        }

        if (documentInventory.Count == 0)
        {
            emptyDocuments.SetActive(true);
        }
        else
        {
            emptyDocuments.SetActive(false);
        }

        // Only above six documents (three full rows) is the new height applied and the scroll
        // reset.
        if (documentInventory.Count > 6)
        {
            documentContainer.GetComponent<RectTransform>().sizeDelta = containerSize;
            StartCoroutine("AdjustScroll");
        }
    }

    public void SetStartSection(int s)
    {
        startSection = s;
    }

    /// <summary>
    /// Tab index 1 serves as the credentials tab. Its flag is on while any row is still unopened.
    /// </summary>
    public void CheckToggleSectionNewFlagCredentials()
    {
        bool hasUnopened = false;

        foreach (CaseFileCredentials credentials in credentialsInventory)
        {
            if (credentials.isNotOpenedYet)
            {
                hasUnopened = true;
                break;
            }
        }

        if (!hasUnopened)
        {
            navItems[1].DeactivateNewFlag();
        }
        else
        {
            navItems[1].ActivateNewFlag();
        }
    }

    /// <summary>
    /// Tab index 2 serves as the documents tab, with the same rule as the credentials check.
    /// </summary>
    public void CheckToggleSectionNewFlagDocuments()
    {
        bool hasUnopened = false;

        foreach (CaseFileDocument document in documentInventory)
        {
            if (document.isNotOpenedYet)
            {
                hasUnopened = true;
                break;
            }
        }

        if (!hasUnopened)
        {
            navItems[2].DeactivateNewFlag();
        }
        else
        {
            navItems[2].ActivateNewFlag();
        }
    }

    /// <summary>
    /// Exactly the given tab is activated and every other one deactivated. A button not in navItems
    /// deactivates them all.
    /// </summary>
    public void SelectSection(CaseFileNavItem btn)
    {
        foreach (CaseFileNavItem navItem in navItems)
        {
            if (navItem == btn)
            {
                navItem.Activate();
            }
            else
            {
                navItem.Deactivate();
            }
        }

        sectionAudio.Play();
    }

    /// <summary>
    /// Only stores the reference. InitCaseFile uses it instead of a lookup as long as it is
    /// non-null.
    /// </summary>
    public PlayerCaseFile SetCaseFile(PlayerCaseFile file)
    {
        caseFile = file;
        return caseFile;
    }

    public PlayerCaseFile GetCaseFile()
    {
        return caseFile;
    }

    public void ActivateSharing()
    {
        foreach (CaseFileCredentials credentials in credentialsInventory)
        {
            credentials.shareBtn.Activate();
        }

        foreach (CaseFileDocument document in documentInventory)
        {
            document.shareBtn.Activate();
        }
    }

    public void DeactivateSharing()
    {
        foreach (CaseFileCredentials credentials in credentialsInventory)
        {
            credentials.shareBtn.Deactivate();
        }

        foreach (CaseFileDocument document in documentInventory)
        {
            document.shareBtn.Deactivate();
        }
    }

    /// <summary>
    /// Destroys the spawned row objects and empties the lists, including the resources list held by
    /// resourcesRef. Unity's Destroy takes effect at the end of the frame, so the objects linger
    /// until then.
    /// </summary>
    public void RefreshFiles()
    {
        for (int i = 0; i < credentialsInventory.Count; i++)
        {
            Destroy(credentialsInventory[i].gameObject);
        }
        credentialsInventory.Clear();

        for (int i = 0; i < documentInventory.Count; i++)
        {
            Destroy(documentInventory[i].gameObject);
        }
        documentInventory.Clear();

        for (int i = 0; i < resourcesRef.GetResources().Count; i++)
        {
            Destroy(resourcesRef.GetResources()[i].gameObject);
        }
        resourcesRef.GetResources().Clear();
    }

    /// <summary>
    /// Activity is broadcast only while in a Photon room; otherwise the call does nothing.
    /// </summary>
    public void RegisterActivity(string type)
    {
        if (PhotonController.GetInstance().isInRoom)
        {
            PhotonController.GetInstance().BroadcastEventActivityFeed(type);
        }
    }
}
