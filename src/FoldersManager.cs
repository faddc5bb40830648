/*
 * Runs a file-browser window. It fetches a delimited table document from an endpoint, parses it
 * into rows, and lists the rows that sit directly inside the current folder as cloned entries
 * under a grid, followed by entries the player saved through earlier uploads. Forward navigation
 * goes through the two-argument Init and pushes onto backLog, while the back variant pops backLog
 * and reopens the previous path. Rows whose state contains "Upload" fill a separate upload menu.
 * StartDownload and StartUpload show a progress overlay whose loader then calls LoadingOver or
 * UploadOver, which report drive commands to MissionCenter; for uploads, UploadOver also saves the
 * new entry in player data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class FoldersManager : MonoBehaviour
{
    [Header("Folders And Data Ref")]
    [SerializeField]
    List<FolderData> foldersData = new List<FolderData>();
    [SerializeField]
    List<FolderData> uploadFolderData = new List<FolderData>();

    [Header("Current folders")]
    public List<HydraFolder> folders = new List<HydraFolder>();
    /// <summary>
    /// Upload-menu entries. CSVSuccessCallback destroys them before InitFileUploadable builds a
    /// fresh set for the new document.
    /// </summary>
    public List<HydraFolder> savedFolders = new List<HydraFolder>();
    /// <summary>
    /// Entries created by successful uploads; when its count reaches numbPackage, InitUpload
    /// reports the whole package as uploaded.
    /// </summary>
    List<HydraFolder> savedPackage = new List<HydraFolder>();
    public List<string> unlockedFiles = new List<string>();
    /// <summary>
    /// Folder paths visited going forward. The back variant of Init reads the second-to-last entry
    /// and removes the last one, so going back needs at least two entries.
    /// </summary>
    public List<string> backLog = new List<string>();

    [SerializeField]
    HydraFolder folder;
    [SerializeField]
    HydraFolder uploadFolder;
    [SerializeField]
    HydraFolder uploadRef;
    public Transform foldersRef;
    public Transform uploadFolderRef;
    public FileBrowser BrowserRef;
    public InteractiveImage folderImageViewer;

    [Header("Folder Assets")]
    [SerializeField]
    GenericLoader downloadLoader;
    [SerializeField]
    HydraFile file;
    public Text downloadFileTxt;
    public Text downloadFileTitle;
    public Text filePath;
    public CanvasGroup downloadGrp;
    public CanvasGroup imageViewerGrp;
    public RawImage downloadBg;
    public RawImage leftDIcon;
    public RawImage leftUIcon;
    public RawImage rightDIcon;
    public RawImage rightUIcon;
    public RawImage arrowIcon;
    public Scrollbar scrollBar;

    public AudioSource audioSource;
    /// <summary>
    /// Path separator. Paths are expected to end with it, so the last split segment is empty and
    /// the entry name is the second-to-last segment.
    /// </summary>
    char textSeparator = '/';
    [SerializeField]
    TweenFade ErrorUpload;
    [SerializeField]
    UnityEngine.UI.ScrollRect scrollRect;

    /// <summary>
    /// Path of the folder currently shown. InitUpload checks it against an upload's target and
    /// stores it as the saved entry's path.
    /// </summary>
    public string savedFolder;

    /// <summary>
    /// Number of upload rows in the current document, compared with savedPackage to detect a
    /// finished package.
    /// </summary>
    int numbPackage;
    int currentIntFolder;

    private bool isDebug = false;
    private bool isParsedFolder;
    /// <summary>
    /// Title kept between StartDownload or StartUpload and the loader callback that reports it.
    /// </summary>
    private string savedTitle;

    /// <summary>
    /// Last fetched document, cached so CSVCall can re-render another folder without a new request.
    /// </summary>
    string savedDoc;

    /// <summary>
    /// Lets Update apply the mouse wheel. Only ActivateScrollBar(true) sets it, for listings longer
    /// than ten entries.
    /// </summary>
    bool canScroll;

    void Start()
    {
        RefreshTheme(GameController.GetInstance().theme);
    }
    void Update()
    {
        // The wheel moves the scroll bar only while the browser window is visible, the file group
        // and the scroll bar are fully opaque, and the listing is long enough to scroll.
        if (BrowserRef.window.isVisible == true
            && BrowserRef.fileGrp.alpha == 1
            && scrollBar.GetComponent<CanvasGroup>().alpha == 1
            && canScroll == true)
        {
            scrollBar.value += Input.GetAxis("Mouse ScrollWheel");
        }
    }
    #region CSV Call
    /// <summary>
    /// Starts the fetch as a coroutine so the request can run over several frames; the callbacks
    /// run when it completes.
    /// </summary>
    public void RequestOnlineCSV(string endpoint, string currentF, bool isBack, Dictionary<string, string> request, CSVSuccessCallback onSuccess = null, CSVErrorCallback onError = null)
    {
        StartCoroutine(CallCSV(endpoint, currentF, isBack, request, onSuccess, onError));
    }

    private IEnumerator CallCSV(string endpoint, string currentF, bool isBack, Dictionary<string, string> request, CSVSuccessCallback onSuccess = null, CSVErrorCallback onError = null)
    {
        WWWForm form = new WWWForm();

        foreach (KeyValuePair<string, string> postArgument in request)
        {
            form.AddField(postArgument.Key, postArgument.Value);
        }

        form.AddField("url", endpoint);

        WWW www = new WWW(endpoint);
        // Suspends the coroutine until the request finishes.
        yield return www;

        if (isDebug)
        {
            Debug.Log(www.text);
        }

        // A non-empty error string means failure: onError receives the message and the error is
        // tracked in analytics.
        if (!string.IsNullOrEmpty(www.error))
        {
            if (isDebug)
            {
                AnalyticsController.GetInstance().TrackNetworkError(www.error, endpoint);
                Debug.LogError("API Error -> " + www.error);
            }

            if (onError != null)
            {
                onError(www.error);
            }
            AnalyticsController.GetInstance().TrackError("API ERROR (" + endpoint + "): " + www.error);
        }
        else if (onSuccess != null)
        {
            // Exceptions thrown inside onSuccess, such as while parsing or building the listing,
            // are caught here and passed to onError when one is given.
            try
            {
                if (www.text != null)
                {
                    onSuccess(www.text, currentF, isBack);
                }
            }
            catch (System.Exception ex)
            {
                if (isDebug)
                {
                    Debug.LogError("JSON Error -> " + ex.Message);
                }



                if (onError != null)
                {
                    onError(ex.Message);
                    AnalyticsController.GetInstance().TrackNetworkError(ex.Message, endpoint);
                }
            }
        }
    }
    /// <summary>
    /// Success handler. It caches the document, renders the requested folder (forward or back),
    /// then rebuilds the upload menu from the same text. Old upload entries are destroyed first so
    /// InitFileUploadable does not stack a second set on top of the first.
    /// </summary>
    public void CSVSuccessCallback(string node, string currentF, bool backfolder)
    {
        savedDoc = node;
        if (!backfolder)
            Init(savedDoc, currentF);
        else
            Init(savedDoc, currentF, backfolder);

        if (savedFolders.Count > 0)
        {
            for (int i = 0; i < savedFolders.Count; i++)
            {
                Destroy(savedFolders[i].gameObject);
            }

            savedFolders.Clear();
        }


        InitFileUploadable(savedDoc);
    }

    public void CSVErrorCallback(string e)
    {
        Debug.Log(e);
    }

    /// <summary>
    /// Re-renders from the cached document without a request, so it only makes sense after
    /// CSVSuccessCallback has stored one.
    /// </summary>
    public void CSVCall(string currentF, bool backFolder)
    {

        if (!backFolder)
            Init(savedDoc, currentF);
        else
            Init(savedDoc, currentF, backFolder);
    }
    #endregion

    /// <summary>
    /// Forward navigation. It records the path, clears the grid, reparses the document, and appends
    /// entries in this order: subdirectories, text and document files, images, saved directories,
    /// then saved files. Each group is appended in the order of its source list.
    /// </summary>
    public void Init(string t, string currentFolder)
    {
        filePath.text = currentFolder;
        savedFolder = currentFolder;

        backLog.Add(currentFolder);
        DestroyFolder();

        // Example: "root/docs/" splits into ["root", "docs", ""] (count 3), and the segments
        // joined with spaces give concatCF "root docs ".
        List<string> splitedCF = new List<string>(currentFolder.Split(textSeparator));

        foldersData = DataController.ParseDropTable(t);

        string concatCF = string.Join(" ", splitedCF.ToArray());
        List<string> splitedTable = new List<string>();

        splitedTable = SplitDirectory(splitedCF, concatCF, splitedTable);

        splitedTable = SplitText(splitedCF, concatCF, splitedTable);

        splitedTable = SplitImage(splitedCF, concatCF, splitedTable);

        // Saved directories from player data appear when one of their path segments equals
        // concatCF exactly.
        foreach (var item in PlayerController.GetInstance().playerData.SCPSavedFoldersPlayFab)
        {
            splitedTable = new List<string>(item.path.Split(textSeparator));
            bool isDirectory = item.type.Contains("Directory");

            if (item.type != null && isDirectory && splitedTable.Contains(concatCF) == true)
            {
                InstanciateFolder(item, concatCF, item.title, false);
            }
        }


        // Saved files (document, text or image) appear only when their stored path equals the
        // current folder string exactly.
        foreach (var item in PlayerController.GetInstance().playerData.SCPSavedFoldersPlayFab)
        {
            splitedTable = new List<string>(item.path.Split(textSeparator));

            bool isSubFile = item.type.Contains("Document") || item.type.Contains("Text") || item.type.Contains("Image");

            if (item.type != null && isSubFile && item.path == currentFolder)
            {
                InstanciateFolder(item, concatCF, item.title, false);
            }
        }
        // Refreshes the canvas and grid layout so the newly added children are placed before the
        // scroll state is set.
        Canvas.ForceUpdateCanvases();
        foldersRef.GetComponent<GridLayoutGroup>().CalculateLayoutInputVertical();
        canScroll = false;
        // The scroll decision counts entries instead of measuring the layout: eleven or more
        // entries turn scrolling on.
        if (folders.Count > 10)
        {
            ActivateScrollBar(true);
        }
        else
        {
            ActivateScrollBar(false);
        }
    }

    /// <summary>
    /// Adds an entry for each image row directly inside the current folder and returns the split of
    /// the last row scanned, or the list passed in if there are no rows.
    /// </summary>
    List<string> SplitImage(List<string> currentF, string cF, List<string> currentD)
    {
        foreach (var item in foldersData)
        {
            currentD = new List<string>(item.directory.Split(textSeparator));

            string concatCD = string.Join(" ", currentD.ToArray());

            bool isDocument = item.type.Contains("Image") && item.type != string.Empty && !item.state.Contains("Upload") && item.directory != " ";


            // A single-segment folder (no separator, e.g. "root") matches rows like "root/pic/",
            // which split into three parts, so 3 - 2 == 1 and the entry is named "pic".
            if (currentF.Count == 1)
            {
                if (isDocument && currentD.Count - 2 == currentF.Count)
                {
                    InstanciateFolder(item, cF, currentD[currentD.Count - 2], false);
                }
            }
            else
            {
                // For deeper folders the row must have exactly one more segment and a matching
                // parent. With the folder "root/docs/" (count 3), "root/docs/pic/" has count 4 ==
                // 3 + 1, its segment [1] "docs" equals the folder's [1], and the entry is named
                // "pic".
                if (isDocument && concatCD.Contains(cF) == true && currentD.Count == currentF.Count + 1 && currentD[currentD.Count - 3] == currentF[currentF.Count - 2])
                {
                    InstanciateFolder(item, cF, currentD[currentD.Count - 2], false);
                }
            }
        }

        return currentD;
    }
    /// <summary>
    /// Applies the same position test as SplitImage to text and document rows; it differs only in
    /// not excluding a directory of a single space.
    /// </summary>
    List<string> SplitText(List<string> currentF, string cF, List<string> currentD)
    {
        foreach (var item in foldersData)
        {
            currentD = new List<string>(item.directory.Split(textSeparator));

            string concatCD = string.Join(" ", currentD.ToArray());

            bool isDocument = (item.type.Contains("Text") || item.type.Contains("Document")) && item.type != string.Empty && !item.state.Contains("Upload");


            if (currentF.Count == 1)
            {
                if (isDocument && currentD.Count - 2 == currentF.Count)
                {
                    InstanciateFolder(item, cF, currentD[currentD.Count - 2], false);
                }
            }
            else
            {
                if (isDocument && concatCD.Contains(cF) == true && currentD.Count == currentF.Count + 1 && currentD[currentD.Count - 3] == currentF[currentF.Count - 2])
                {
                    InstanciateFolder(item, cF, currentD[currentD.Count - 2], false);
                }
            }
        }

        return currentD;
    }
    /// <summary>
    /// Applies the same position test to directory rows. In the single-segment case it also
    /// requires concatCD to contain the folder name, and it passes the whole space-joined path as
    /// the entry name instead of the last segment.
    /// </summary>
    List<string> SplitDirectory(List<string> currentF, string cF, List<string> currentD)
    {
        foreach (var item in foldersData)
        {
            currentD = new List<string>(item.directory.Split(textSeparator));

            string concatCD = string.Join(" ", currentD.ToArray());

            bool isFolder = item.type.Contains("Directory") && !item.state.Contains("Upload") && item.directory != " ";


            if (currentF.Count == 1)
            {
                if (isFolder && concatCD.Contains(cF) == true && currentD.Count - 2 == currentF.Count)
                {
                    InstanciateFolder(item, cF, concatCD, false);
                }
            }
            else if (currentF.Count > 1)
            {
                if (isFolder && concatCD.Contains(cF) == true && currentD.Count == currentF.Count + 1 && currentD[currentD.Count - 3] == currentF[currentF.Count - 2])
                {
                    InstanciateFolder(item, cF, currentD[currentD.Count - 2], false);
                }
            }
        }

        return currentD;
    }
    /// <summary>
    /// Back navigation. It ignores the currentFolder argument and reopens the second-to-last
    /// backLog path, then drops the last entry. With backLog ["root", "root/docs/"] it shows "root"
    /// and leaves ["root"]. It does not append to backLog and has no image pass.
    /// </summary>
    public void Init(string t, string currentFolder, bool isBack)
    {
        string saveBack = backLog[backLog.Count - 2];
        currentFolder = backLog[backLog.Count - 2];
        savedFolder = currentFolder;
        backLog.RemoveAt(backLog.Count - 1);
        DestroyFolder();

        List<string> splitedCF = new List<string>(currentFolder.Split(textSeparator));
        // splitedBL is taken from the restored path, so it holds the same segments as splitedCF.
        List<string> splitedBL = new List<string>(saveBack.Split(textSeparator));
        filePath.text = currentFolder;

        foldersData = DataController.ParseDropTable(t);

        string concatCF = string.Join(" ", splitedCF.ToArray());
        List<string> splitedTable;

        foreach (var item in foldersData)
        {
            splitedTable = new List<string>(item.directory.Split(textSeparator));
            string concatTable = string.Join(" ", splitedTable.ToArray());
            bool isFolder = item.type.Contains("Directory") && item.directory != " " && !item.state.Contains("Upload");
            if (splitedCF.Count == 1)
            {
                if (isFolder && concatTable.Contains(concatCF) == true && splitedTable.Count - 2 == splitedCF.Count)
                {
                    InstanciateFolder(item, concatCF, splitedTable[splitedTable.Count - 2], false);
                }
            }
            else if (splitedCF.Count > 1)
            {
                if (isFolder && concatTable.Contains(concatCF) == true && splitedTable.Count == splitedCF.Count + 1 && splitedTable[splitedTable.Count - 3] == splitedCF[splitedCF.Count - 2])
                {
                    InstanciateFolder(item, concatCF, splitedTable[splitedTable.Count - 2], false);
                }
            }
        }
        foreach (var item in foldersData)
        {
            splitedTable = new List<string>(item.directory.Split(textSeparator));
            string concatTable = string.Join(" ", splitedTable.ToArray());
            bool isDocument = (item.type.Contains("Text") || item.type.Contains("Document")) && item.directory != " " && !item.state.Contains("Upload");
            if (splitedCF.Count == 3)
            {
                if (isDocument && concatTable.Contains(concatCF) == true && splitedTable.Count == splitedCF.Count + 1 && splitedTable[splitedTable.Count - 3] == splitedCF[splitedCF.Count - 2])
                {
                    InstanciateFolder(item, concatCF, splitedTable[splitedTable.Count - 2], false);
                }
            }
            else
            {

                if (isDocument && concatTable.Contains(concatCF) == true && splitedTable.Count == splitedCF.Count + 1 && splitedTable[splitedTable.Count - 3] == splitedCF[splitedCF.Count - 2])
                {
                    InstanciateFolder(item, concatCF, splitedTable[splitedTable.Count - 2], false);
                }
            }
        }

        // Saved directories appear here when their space-joined path contains concatCF anywhere,
        // which is looser than the exact segment match used going forward.
        foreach (var item in PlayerController.GetInstance().playerData.SCPSavedFoldersPlayFab)
        {
            splitedTable = new List<string>(item.path.Split(textSeparator));
            string concatTable = string.Join(" ", splitedTable.ToArray());
            bool isFolder = item.type.Contains("Directory");
            if (item.type != null && isFolder && concatTable.Contains(concatCF))
            {
                InstanciateFolder(item, concatCF, item.title, false);
            }
        }


        // Saved files appear when their whole space-joined path equals one of the restored path's
        // segments.
        foreach (var item in PlayerController.GetInstance().playerData.SCPSavedFoldersPlayFab)
        {
            splitedTable = new List<string>(item.path.Split(textSeparator));
            string concatTable = string.Join(" ", splitedTable.ToArray());

            bool isDoc = item.type.Contains("Document") || item.type.Contains("Text") || item.type.Contains("Image");
               
            if (item.type != null && isDoc && splitedBL.Contains(concatTable))
            {
                InstanciateFolder(item, concatCF, item.title, false);
            }
        }
        canScroll = false;
        if (folders.Count > 10)
        {
            ActivateScrollBar(true);
        }
        else
        {
            ActivateScrollBar(false);
        }
    }
    /// <summary>
    /// Shows or hides the scroll bar and turns the ScrollRect on or off. The bar's value resets to
    /// 1 either way. A short listing also snaps the grid back to a fixed local position so a
    /// previous scroll offset does not remain.
    /// </summary>
    private void ActivateScrollBar(bool isLong)
    {
        if (isLong == true)
        {
            scrollBar.GetComponent<CanvasGroup>().alpha = 1;
            scrollBar.GetComponent<CanvasGroup>().interactable = true;
            scrollBar.GetComponent<CanvasGroup>().blocksRaycasts = true;
            scrollBar.gameObject.SetActive(true);
            canScroll = true;
            scrollRect.enabled = true;
            scrollBar.value = 1;

        }
        else
        {
            scrollBar.GetComponent<CanvasGroup>().alpha = 0;
            scrollBar.GetComponent<CanvasGroup>().interactable = false;
            scrollBar.GetComponent<CanvasGroup>().blocksRaycasts = false;
            scrollBar.gameObject.SetActive(false);
            canScroll = false;
            scrollBar.value = 1;
            foldersRef.GetComponent<RectTransform>().localPosition = new Vector2(0.345f, -169.4f);
            scrollRect.enabled = false;
        }
    }
    /// <summary>
    /// Destroys every grid entry's GameObject and empties the list, so each Init starts from an
    /// empty grid.
    /// </summary>
    private void DestroyFolder()
    {
        if (folders.Count > 0)
        {
            for (int i = 0; i < folders.Count; i++)
            {
                Destroy(folders[i].gameObject);
            }
            folders.Clear();
        }
    }
    /// <summary>
    /// Clones the entry template for a parsed table row. The false argument to SetParent keeps the
    /// clone's local layout values, so the grid places it. cD is the label and cF is the current
    /// folder.
    /// </summary>
    void InstanciateFolder(FolderData data, string cF, string cD, bool isRoot)
    {

        HydraFolder t = Instantiate(folder) as HydraFolder;
        t.transform.SetParent(foldersRef, false);
        t.gameObject.SetActive(true);
        t.SetData(data, cD, cF);
        t.SetIcon(data);
        folders.Add(t);

    }
    /// <summary>
    /// Same as the overload above, but built from an entry the player saved after an upload.
    /// </summary>
    void InstanciateFolder(SCPSavedFolders data, string cF, string cD, bool isRoot)
    {
        HydraFolder t = Instantiate(folder) as HydraFolder;
        t.transform.SetParent(foldersRef, false);
        t.gameObject.SetActive(true);

        t.SetData(data, cD, cF);

        t.SetIcon(data);

        folders.Add(t);
    }
    /// <summary>
    /// Clears the selected state and hides the highlight on every entry, before another entry is
    /// marked as selected.
    /// </summary>
    public void isFolderClicked()
    {
        foreach (var item in folders)
        {
            if (item.isClicked == true)
            {
                item.isClicked = false;
                item.selectedBg.GetComponent<CanvasGroup>().alpha = 0;
            }
        }
    }

    /// <summary>
    /// Shows the transfer overlay in download mode: download icons on, upload icons off, and the
    /// arrow mirrored by a negative x scale. The loader calls LoadingOver when it finishes.
    /// </summary>
    public void StartDownload(string title)
    {
        downloadGrp.alpha = 1;
        downloadGrp.interactable = true;
        downloadGrp.blocksRaycasts = true;
        downloadFileTxt.text = title;
        leftDIcon.gameObject.SetActive(true);
        rightDIcon.gameObject.SetActive(true);
        leftUIcon.gameObject.SetActive(false);
        rightUIcon.gameObject.SetActive(false);
        arrowIcon.GetComponent<RectTransform>().localScale = new Vector3(-1,1,1);
       
        downloadFileTitle.text = "DOWNLOADING FILE";

        savedTitle = title;

        downloadLoader.StartLoading(LoadingOver);


    }

    /// <summary>
    /// Hides the overlay and reports a "drive-download" command with the server name and the title
    /// stored by StartDownload.
    /// </summary>
    public void LoadingOver()
    {
        downloadGrp.alpha = 0;
        downloadGrp.interactable = false;
        downloadGrp.blocksRaycasts = false;

        Dictionary<string, string> request = new Dictionary<string, string>();

        request.Add("command", "drive-download");
        request.Add("target", BrowserRef.serverTxt.text);
        request.Add("-f", savedTitle);

        MissionCenter.GetInstance().RegisterSuccessfulCommand(request);

    }

    /// <summary>
    /// Shows the same overlay in upload mode with the arrow unmirrored and keeps the menu entry, so
    /// UploadOver can hand it to InitUpload once the loader finishes.
    /// </summary>
    public void StartUpload(string title, HydraFolder uploadRefF)
    {
        downloadGrp.alpha = 1;
        downloadGrp.interactable = true;
        downloadGrp.blocksRaycasts = true;
        leftDIcon.gameObject.SetActive(false);
        rightDIcon.gameObject.SetActive(false);
        leftUIcon.gameObject.SetActive(true);
        rightUIcon.gameObject.SetActive(true);
        arrowIcon.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        downloadFileTxt.text = title;
        savedTitle = title;
        downloadFileTitle.text = "UPLOADING FILE";
        uploadRef = uploadRefF;
        downloadLoader.StartLoading(UploadOver);


    }

    public void UploadOver()
    {
        downloadGrp.alpha = 0;
        downloadGrp.interactable = false;
        downloadGrp.blocksRaycasts = false;

        InitUpload(uploadRef);
    }


    /// <summary>
    /// Builds the upload menu from the document. Each row whose state contains "Upload" becomes an
    /// entry titled by the second-to-last path segment, so "root/docs/report/" gives "report".
    /// numbPackage counts these entries.
    /// </summary>
    public void InitFileUploadable(string dataArray)
    {
        uploadFolderData = DataController.ParseDropTable(dataArray);
        numbPackage = 0;

        foreach (var item in uploadFolderData)
        {
            List<string> splitTable = new List<string>(item.directory.Split(textSeparator));
            if (item.state.Contains("Upload") == true)
            {

                HydraFolder up = Instantiate(uploadFolder) as HydraFolder;
                up.transform.SetParent(uploadFolderRef, false);
                up.path = item.directory; ;
                up.directoryTxt.text = splitTable[splitTable.Count - 2];
                up.title = splitTable[splitTable.Count - 2];
                up.state = item.state;
                up.owner = item.owner;
                up.right = item.rights;
                up.type = item.type;
                up.serverName = BrowserRef.serverTxt.text;
                up.gameObject.SetActive(true);
                up.isUploadMenu = true;
                numbPackage++;
                savedFolders.Add(up);
            }


        }
        // Entries whose title and server appear in the player's saved lists are marked as
        // uploaded, so they show that state again after a reload.
        foreach (var item in savedFolders)
        {
            if (PlayerController.GetInstance().playerData.scpSavedFolderTitle.Contains(item.title)
                 && PlayerController.GetInstance().playerData.scpSavedFolderServer.Contains(item.serverName))
            {
                item.isUploaded = true;
                item.uploadAvailable();
            }
        }
    }
    /// <summary>
    /// Completes an upload when the current folder is the upload's target parent. For the path
    /// "root/docs/report/" (4 segments), tempPath is ["root", "docs"]. The current folder
    /// "root/docs/" has 3 segments, 4 - 1 == 3, and segment [1] "docs" matches in both. On success
    /// it adds a file entry, saves it to player data and reports the file; otherwise it shows an
    /// error.
    /// </summary>
    public void InitUpload(HydraFolder uploadfolderRef)
    {
        List<string> splitedPath;
        List<string> tempPath = new List<string>();
        splitedPath = new List<string>(uploadfolderRef.path.Split(textSeparator));

        List<string> splitedBL = new List<string>(savedFolder.Split(textSeparator));

        for (int i = 0; i < splitedPath.Count - 2; i++)
        {
            tempPath.Add(splitedPath[i]);
        }
        string dirTest = string.Join(" ", tempPath.ToArray());
        string blTest = string.Join(" ", splitedBL.ToArray());

        // An entry already marked as uploaded always falls through to the error path.
        if (uploadfolderRef.isUploaded == false && blTest.Contains(dirTest) && (splitedPath.Count - 1) == splitedBL.Count
            && splitedPath[splitedPath.Count - 3] == splitedBL[splitedBL.Count - 2])
        {
            uploadfolderRef.isUploaded = true;

            HydraFolder up = Instantiate(folder) as HydraFolder;
            up.transform.SetParent(foldersRef, false);
            up.isUploadMenu = false;
            up.isUploaded = true;
            up.gameObject.SetActive(true);
            up.icon.gameObject.SetActive(false);
            up.lockedFolder.gameObject.SetActive(false);
            up.fileImg.gameObject.SetActive(true);
            up.type = uploadfolderRef.type;
            up.currentF = savedFolder;
            up.directoryTxt.text = uploadfolderRef.title;

            // Owner and rights are shown only in the browser whose title is "SCP Browser"; other
            // browsers leave them blank.
            if (BrowserRef.appTitle == "SCP Browser")
            {
                up.rightTxt.text = uploadfolderRef.right;
                up.ownerTxt.text = uploadfolderRef.owner;
            }
            else
            {
                up.rightTxt.text = string.Empty;
                up.ownerTxt.text = string.Empty;
            }

            up.UnlockFile();
            if (!savedPackage.Contains(up))
            {
                savedPackage.Add(up);
            }
            folders.Add(up);
            // The saved record uses the current folder as its path, so the forward Init shows it
            // again only in exactly this folder.
            SCPSavedFolders scp = new SCPSavedFolders();
            scp.isUploaded = uploadfolderRef.isUploaded;
            scp.path = savedFolder;
            scp.type = uploadfolderRef.type;
            scp.owner = uploadfolderRef.owner;
            scp.right = uploadfolderRef.right;
            scp.serverName = BrowserRef.serverTxt.text;
            scp.title = uploadfolderRef.title;
            scp.isUploaded = true;
            PlayerController.GetInstance().AddSavedFolder(scp);
            // Player data is saved right away so the uploaded entry persists.
            PlayerController.GetInstance().Save();
            uploadfolderRef.uploadAvailable();

            Dictionary<string, string> request = new Dictionary<string, string>();

            request.Add("command", "drive-upload");
            request.Add("target", BrowserRef.serverTxt.text);
            request.Add("-f", up.title);
            MissionCenter.GetInstance().RegisterSuccessfulCommand(request);

        }
        else
        {
            StartCoroutine(ErrorConfig());
        }
        // Runs after every attempt, success or failure. Once the number of uploaded entries equals
        // the package size, the whole package name is reported as uploaded.
        if (savedPackage.Count == numbPackage)
        {
            Dictionary<string, string> request = new Dictionary<string, string>();

            request.Add("command", "drive-upload");
            request.Add("target", BrowserRef.serverTxt.text);
            request.Add("-f", BrowserRef.currentPackage);
            MissionCenter.GetInstance().RegisterSuccessfulCommand(request);
        }
    }
    /// <summary>
    /// Fades the upload error in, holds it for one second, then fades it out.
    /// </summary>
    IEnumerator ErrorConfig()
    {
        ErrorUpload.FadeIn();
        yield return new WaitForSeconds(1f);
        ErrorUpload.FadeOut();
    }
    /// <summary>
    /// Applies the theme's base colour to the path text and the transfer arrow; Start calls it with
    /// the current theme.
    /// </summary>
    public void RefreshTheme(Theme t)
    {
        filePath.color = t.baseColor;
        arrowIcon.color = t.baseColor;

    }

}
