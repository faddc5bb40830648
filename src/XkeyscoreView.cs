/*
 * Drives a drag-and-drop graph puzzle. Catalog and inventory data from PlayFab build scrollable
 * entity and pattern lists. Dropping a dragged entity on the graph adds a server node, and
 * activating patterns while two or more nodes exist enables an analysis run. The Analysing
 * coroutine animates for a time derived from the right gage's CPU value, then scans the JSON
 * records parsed in Start for entity sets fully covered by graph nodes and spawns file nodes
 * linked to them. The nodes, files and activePatterns lists are the shared state that the gages,
 * Reset, RemoveNode and StopAnalysis keep in step, and a static instance set in Awake exposes the
 * view to other components.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using SimpleJSON;

public class XkeyscoreView : ARView
{
    [Header ("XKeyscore Setup")]
    public int CpuByLevel = 1;
    public int CpuFactor = 2;
    public int maxCpu = 15;
    public int serverCapacity;
    /// <summary>
    /// Seconds of analysis per CPU unit: Analysing runs for the right gage value times this, so 12
    /// CPU at 0.5 gives a 6 second run.
    /// </summary>
    public float SecondsByCpu;

    [Header ("XKeyscore Components")]
    public TextAsset dataRecords;
    /// <summary>
    /// Parsed from dataRecords in Start; Analysing reads data["data"]["records"], where each record
    /// carries a pattern id, an id, a title, a config and an entities array of id sets.
    /// </summary>
    public JSONNode data;
    public DragHandle dragHandle;
    public CanvasFader graphHover;
    public XKeyscoreGraphNode newNode;
    public Transform nodeContainer;
    /// <summary>
    /// Graph nodes in drop order; a node's nodeId is the list count at drop time and is not
    /// renumbered when other nodes are removed.
    /// </summary>
    public List<XKeyscoreGraphNode> nodes;
    public LineDrawer lineDrawer;
    public CanvasFader waveform;
    public XKeyscoreGage leftGage;
    public XKeyscoreGage rightGage;
    public CanvasFader polygraph;
    public CanvasFader dropMessage;
    public InputField entitySearchField;
    public InputField patternSearchField;
    public PatchBtn startBtn;
    public AudioSource audioSrc;
    public AudioSource resetAudio;
    public AudioSource analyseAudio;
    public CanvasFader rightSection;
    public XKeyscoreResultBox resultBox;
    
    [Header ("XKeyscore Entities")]
    public XKeyscoreEntity newEntity;
    public Transform entityContainer;
    public Scrollbar entityScrollbar;
    public XKeyscoreGage entityGage;
    public FilterPanel entityFilters;
    
    [Header ("XKeyscore Patterns")]
    public XKeyscorePattern newPattern;
    public Transform patternContainer;
    /// <summary>
    /// Patterns switched on for analysis; each one adds to the CPU cost and to the multiplier in
    /// UpdateRightGage, and only records of these patterns are matched.
    /// </summary>
    public List<XKeyscorePattern> activePatterns;
    public Scrollbar patternScrollbar;
    public XKeyscoreGage patternGage;
    public FilterPanel patternFilters;

    [Header ("XKeyscore Files")]
    public XKeyscoreGraphFileNode newFileNode;
    /// <summary>
    /// File nodes produced by analysis; emptied at the start of each run and by Reset.
    /// </summary>
    public List<XKeyscoreGraphFileNode> files;

    /// <summary>
    /// Set by GraphOver only while the drag handle is visible and cleared by GraphOut; CheckDrop
    /// refuses the drop without it.
    /// </summary>
    private bool droppable;
    /// <summary>
    /// True between StartAnalysis and StopAnalysis; it blocks drops and repeat starts, and makes
    /// RemoveNode stop the run first.
    /// </summary>
    private bool analysing = false;

    /// <summary>
    /// UI items built from the player's inventory; ItemInInventory, GetEntity and GetPattern search
    /// these lists, not the PlayFab data.
    /// </summary>
    private List<XKeyscoreEntity> entityInventory = new List<XKeyscoreEntity>();
    private List<XKeyscorePattern> patternInventory = new List<XKeyscorePattern>();
    /// <summary>
    /// fileLines keeps the lines drawn to file nodes so RefreshTheme can recolor them;
    /// analysisLines keeps the two temporary lines animated during a run.
    /// </summary>
    private List<GameObject> fileLines = new List<GameObject>();
    private List<GameObject> analysisLines = new List<GameObject>();

    [Header ("Tutorials")]
    public List<CanvasFader> tutorials;

    //*****************
    // GRAPH CONTROLS
    //*****************
    private static XkeyscoreView instance;

    /// <summary>
    /// Cached by OnCatalogSuccess; GetCatalogItem searches it, so inventory handling has to follow
    /// the catalog callback.
    /// </summary>
    private List<CatalogItem> catalog;
    /// <summary>
    /// Description and voiceover from the last UnlockItem call, read later by OnPurchaseComplete
    /// when the purchase callback arrives.
    /// </summary>
    private string lootDescription;
    private string lootVoiceover;

    private XKeyscoreGraphNode selectedNode;

    //----------------------------------------------------------------------------------
    public static XkeyscoreView GetInstance ()
    {
        return instance;
    }

    //----------------------------------------------------------------------------------
    private void Awake ()
    {
        // Awake runs before any Start, so other components can already reach the view from their
        // own Start.
        instance = this;
    }

    //----------------------------------------------------------------------------------
    public override void Start ()
    {
        base.Start ();

        // The record table is parsed once; every analysis result depends on it.
        data = JSON.Parse (dataRecords.text);

        // The left gage counts nodes against serverCapacity; the right gage shows CPU cost against
        // maxCpu.
        leftGage.max = serverCapacity;
        rightGage.max = maxCpu;

        entityScrollbar.handleRect.anchoredPosition = Vector2.zero;
        patternScrollbar.handleRect.anchoredPosition = Vector2.zero;

        // The pattern section starts dimmed and locked; CheckDrop reveals it once a second node is
        // dropped.
        rightSection.FadeTo (0.2f, 0f);
        rightSection.Lock ();
    }

    public List<XKeyscoreEntity> GetEntityInventory ()
    {
        return entityInventory;
    }

    public List<XKeyscorePattern> GetPatternInventory ()
    {
        return patternInventory;
    }

    //----------------------------------------------------------------------------------
    // When the widget opens
    //----------------------------------------------------------------------------------
    public override void Open ()
    {
        FadeIn ();
        CameraController.GetInstance ().ZoomAt (89f);
        entityScrollbar.value = 1f;
        patternScrollbar.value = 1f;
        audioSrc.Play ();

        // Reports the module start to MissionCenter as a command and target pair.
        Dictionary<string, string> status = new Dictionary<string, string> ();
        status.Add ("command", "module-start");
        status.Add ("target", "XKeyscore");
        MissionCenter.GetInstance ().RegisterSuccessfulCommand (status);

        OSAI.GetInstance ().InitiateModule (6, 0f);

        // Apply the category filters so the lists open showing only the filtered set.
        FilterEntities ();
        FilterPatterns ();

        base.Open ();

        // ShowTutorial shows tutorial 0 only once entities have loaded and its completion id 10 is
        // not yet recorded.
        ShowTutorial (0);
    }

    //----------------------------------------------------------------------------------
    // When the widget closes
    //----------------------------------------------------------------------------------
    public override void Close (bool audio = false)
    {
        FadeOut ();
        CameraController.GetInstance ().ResetZoom ();
        // Close plays the shared audio source only when asked, whereas Open always plays it.
        if (audio) audioSrc.Play ();
        base.Close (audio);
    }

    // drag in
    //----------------------------------------------------------------------------------
    public void GraphOver ()
    {
        // The hover highlight and the droppable flag are only set while something is being
        // dragged, shown by the visible drag handle.
        if (dragHandle.isVisible)
        {
            graphHover.FadeIn (0f, 0f);
            droppable = true;
        }
    }

    // drag out
    //----------------------------------------------------------------------------------
    public void GraphOut ()
    {
        graphHover.FadeOut (0f);
        droppable = false;
    }

    // drop
    //----------------------------------------------------------------------------------
    public void CheckDrop ()
    {
        graphHover.FadeOut (0f);

        // A node is created only when over the graph, under serverCapacity, not analysing and with
        // CPU below maxCpu; the CPU test uses the cost before this node is added.
        if (droppable && nodes.Count < serverCapacity && !analysing && rightGage.GetValue () < maxCpu)
        {
            // The new node appears where the handle was released, uses the container as its center
            // of gravity and carries the dragged inventory item.
            XKeyscoreGraphNode node = Instantiate (newNode);
            node.transform.SetParent (nodeContainer, false);
            node.transform.position = dragHandle.transform.position;
            node.centerOfGravity = nodeContainer;
            node.nodeId = nodes.Count;
            node.SetItem (dragHandle.item);
            nodes.Add (node);

            leftGage.SetValue (nodes.Count);
            UpdateRightGage ();

            // The first node hides tutorial 0; a second node brings in the pattern section and
            // shows tutorial 1.
            if (nodes.Count > 0) HideTutorial (0);
            
            if (nodes.Count > 1)
            {
                rightSection.GlitchIn (0f);
                HideTutorial (0);

                ShowTutorial (1);

            }
        }
        else
        {
            // A rejected drop deactivates the dragged inventory item again.
            dragHandle.item.Deactivate ();
        }
    }

    // remove node
    //----------------------------------------------------------------------------------
    public void RemoveNode (XKeyscoreGraphNode node)
    {
        // The run is stopped first because its per-frame line animation picks random nodes from
        // the list being changed.
        if (analysing)
        {
            StopAnalysis ();
        }

        nodes.Remove (node);
        node.Kill ();

        if (nodes.Count == 0)
        {
            Reset ();
        }
        else if (nodes.Count < 2)
        {
            // With a single node left no analysis is possible, so the start button hides, every
            // active pattern is deactivated and the pattern section is dimmed and locked again.
            startBtn.Hide ();

            foreach (XKeyscorePattern pattern in activePatterns)
            {
                pattern.Deactivate ();
            }

            activePatterns.Clear ();

            rightSection.FadeTo(0.2f, 0f);
            rightSection.Lock ();
        }

        leftGage.SetValue (nodes.Count);
        UpdateRightGage ();
    }

    // remove file node
    //----------------------------------------------------------------------------------
    public void RemoveFile (XKeyscoreGraphFileNode file)
    {
        files.Remove (file);
        file.Kill ();
    }

    //----------------------------------------------------------------------------------
    // Reset server farm
    //----------------------------------------------------------------------------------
    public void Reset ()
    {
        // Acts only when at least one node exists: it tears down nodes, files and active patterns,
        // zeroes both gages, clears the search fields and reruns both searches, which with empty
        // text fall back to the category filters.
        if (nodes.Count > 0)
        {
            StopAnalysis ();
            // All lines are cleared in one call, so fileLines is simply emptied below rather than
            // removed line by line.
            lineDrawer.ClearLines ();

            foreach (XKeyscoreGraphNode node in nodes)
            {
                node.Kill ();
            }

            foreach (XKeyscoreGraphFileNode file in files)
            {
                file.Kill ();
            }

            foreach (XKeyscorePattern pattern in activePatterns)
            {
                pattern.Deactivate ();
            }

            fileLines.Clear ();
            nodes.Clear ();
            files.Clear ();
            activePatterns.Clear ();

            leftGage.SetValue (0);
            rightGage.SetValue (0);

            entitySearchField.text = string.Empty;
            patternSearchField.text = string.Empty;
            SearchEntity ();
            SearchPattern ();

            startBtn.Hide ();
            resetAudio.Play ();
            rightSection.FadeTo (0.2f, 0f);
            rightSection.Lock ();
        }
    }

    //----------------------------------------------------------------------------------
    // Load catalog
    //----------------------------------------------------------------------------------
    public void LoadInventory ()
    {
        // Starts the load chain: the catalog is requested first, OnCatalogSuccess then requests
        // the inventory, and OnInventorySuccess builds the lists and checks the start pack.
        PlayFabController.GetInstance ().GetCatalog ("XKeyscore", OnCatalogSuccess, OnPlayFabError);
    }

    //----------------------------------------------------------------------------------
    public void OnPlayFabError (string e)
    {
        Debug.LogError (e);
    }

    //----------------------------------------------------------------------------------
    // Callback for catalog
    //----------------------------------------------------------------------------------
    public void OnCatalogSuccess (List<CatalogItem> c)
    {
        // Gage maxima count catalog items not tagged alpha, split by whether ItemClass contains
        // pattern; every other class counts as an entity. For example 3 patterns and 5 other
        // items, one of them tagged alpha, give maxima 3 and 4.
        catalog = c;

        patternGage.max = 0;
        entityGage.max = 0;

        foreach (CatalogItem item in catalog)
        {
            if (item.ItemClass.Contains ("pattern"))
            {
                if (!item.Tags.Contains ("alpha"))
                {
                    patternGage.max++;
                }
            }
            else
            {
                if (!item.Tags.Contains ("alpha"))
                {
                    entityGage.max++;
                }
            }
        }

        // Inventory is requested only after the catalog is cached, because OnInventorySuccess
        // looks every item up with GetCatalogItem.
        PlayFabController.GetInstance ().GetInventory (OnInventorySuccess, OnPlayFabError);
    }

    //----------------------------------------------------------------------------------
    // Callback for inventory
    //----------------------------------------------------------------------------------
    public void OnInventorySuccess (List<ItemInstance> inventory)
    {
        // Container heights are rebuilt from zero, adding 96 per listed item, with minimums of 475
        // for entities and 400 for patterns; 6 entities give 576, while 3 give 288 which is raised
        // to 475.
        Vector2 entDim = entityContainer.GetComponent <RectTransform> ().sizeDelta;
        entDim.y = 0f;

        Vector2 patDim = patternContainer.GetComponent <RectTransform> ().sizeDelta;
        patDim.y = 0f;

        foreach (ItemInstance item in inventory)
        {
            // Only items from the XKeyscore catalog count; items tagged alpha, xkey classes and
            // the start pack itself are left out of the lists.
            if (item.CatalogVersion == "XKeyscore")
            {
                CatalogItem cItem = GetCatalogItem (item.ItemId);

                if (!cItem.Tags.Contains ("alpha") && !cItem.ItemClass.Contains ("xkey") && !cItem.ItemClass.Contains ("Start Pack"))
                {
                    if (cItem.ItemClass.Contains ("pattern")) // pattern
                    {
                        patternGage.SetValue (patternGage.val + 1);
                        // AddPattern and AddEntity ignore ids already listed, so a repeat
                        // inventory load only creates UI items for new ids.
                        AddPattern (item, cItem);
                        patDim.y += 96f;
                    }
                    else // entity
                    {
                        entityGage.SetValue (entityGage.val + 1);
                        AddEntity (item, cItem);
                        entDim.y += 96f;
                    }
                }
            }
        }

        // Rerun the searches so the new items follow the current search text or, when empty, the
        // filters.
        SearchEntity ();
        SearchPattern ();

        if (entDim.y < 475f) entDim.y = 475f;
        if (patDim.y < 400f) patDim.y = 400f;

        entityContainer.GetComponent <RectTransform> ().sizeDelta = entDim;
        entityScrollbar.value = 1f;

        patternContainer.GetComponent <RectTransform> ().sizeDelta = patDim;
        patternScrollbar.value = 1f;

        // The start pack check runs last, once the lists reflect the inventory, because it relies
        // on ItemInInventory.
        CheckStartPack ();
    }

    private void CheckStartPack ()
    {
        // If any of the five required starter items is missing, the whole start pack is bought
        // through the soft path and checking stops; the soft callback reloads the inventory, which
        // runs this check again.
        if (!ItemInInventory ("ids_and_records"))
        {
            Debug.Log ("CheckStartPack missing item...");
            UnlockItem ("xkeyscore_start_pack", true);
            return;
        }

        if (!ItemInInventory ("drug_transactions"))
        {
            UnlockItem ("xkeyscore_start_pack", true);
            return;
        }

        if (!ItemInInventory ("financial_transactions"))
        {
            UnlockItem ("xkeyscore_start_pack", true);
            return;
        }

        if (!ItemInInventory ("shipping_transactions"))
        {
            UnlockItem ("xkeyscore_start_pack", true);
            return;
        }

        if (!ItemInInventory ("weapon_transactions"))
        {
            UnlockItem ("xkeyscore_start_pack", true);
            return;
        }

    }

    //----------------------------------------------------------------------------------
    // Add a pattern to the inventory
    //----------------------------------------------------------------------------------
    public void AddPattern (ItemInstance item, CatalogItem cItem)
    {
        // Skips ids already present in either inventory list, so the same catalog item never gets
        // two UI entries.
        if (!ItemInInventory (cItem.ItemId))
        {
            XKeyscorePattern p = Instantiate (newPattern);
            p.transform.SetParent (patternContainer, false);
            p.SetCatalogItem (cItem);
            patternInventory.Add (p);
        }
    }

    //----------------------------------------------------------------------------------
    // Add an entity to the inventory
    //----------------------------------------------------------------------------------
    public void AddEntity (ItemInstance item, CatalogItem cItem)
    {
        if (!ItemInInventory (cItem.ItemId))
        {
            XKeyscoreEntity e = Instantiate (newEntity);
            e.transform.SetParent (entityContainer, false);
            e.SetCatalogItem (cItem);
            entityInventory.Add (e);
        }
    }

    //----------------------------------------------------------------------------------
    public void RecalculateEntitiesContainer ()
    {
        // Uses the same 96 per item sizing and 475 minimum as OnInventorySuccess, counting every
        // entity in the inventory list.
        Vector2 entDim = entityContainer.GetComponent <RectTransform> ().sizeDelta;
        entDim.y = 0f;

        foreach (XKeyscoreEntity e in entityInventory)
        {
            entDim.y += 96f;
        }

        if (entDim.y < 475f) entDim.y = 475f;

        entityContainer.GetComponent <RectTransform> ().sizeDelta = entDim;
        entityScrollbar.GraphicUpdateComplete ();

        // The scrollbar value is set one frame later, once the resized container has been laid
        // out.
        StartCoroutine (delayScrollBarEntities ());
    }

    //----------------------------------------------------------------------------------
    private IEnumerator delayScrollBarEntities ()
    {
        yield return null;
        entityScrollbar.value = 1f;
    }

    //----------------------------------------------------------------------------------
    // Grab item from catalog
    //----------------------------------------------------------------------------------
    public CatalogItem GetCatalogItem (string id)
    {
        // Linear search of the cached catalog by ItemId; returns null for an id it does not hold.
        foreach (CatalogItem item in catalog)
        {
            if (item.ItemId == id)
            {
                return item;
            }
        }

        return null;
    }

    //**************
    // ANALYSIS
    //**************

    //----------------------------------------------------------------------------------
    // make a pattern live
    //----------------------------------------------------------------------------------
    public void ActivatePattern (XKeyscorePattern pattern)
    {
        // Duplicates are ignored; a newly added pattern raises the CPU cost, shows the start
        // button and moves the tutorials on to step 2.
        if (!activePatterns.Contains (pattern))
        {
            activePatterns.Add (pattern);
        
            UpdateRightGage ();

            startBtn.Show ();
            HideTutorial (0);
            HideTutorial (1);
            ShowTutorial (2);
        }
    }

    //----------------------------------------------------------------------------------
    // deactivate a pattern
    //----------------------------------------------------------------------------------
    public void DeactivatePattern (XKeyscorePattern pattern)
    {
        if (activePatterns.Contains (pattern))
        {
            activePatterns.Remove (pattern);

            UpdateRightGage ();

            // Once the last pattern is removed the start button hides again.
            if (activePatterns.Count == 0)
            {
                startBtn.Hide ();
            }
        }
    }

    //----------------------------------------------------------------------------------
    // update gage
    //----------------------------------------------------------------------------------
    private void UpdateRightGage ()
    {
        // CPU = (sum of itemLevel × CpuByLevel over node entities and active patterns) × (node
        // count + pattern count) × CpuFactor. With the defaults 1 and 2, nodes of level 1 and 2
        // plus a level 3 pattern give (1 + 2 + 3) × 3 × 2 = 36. Nodes without an entity add
        // nothing to the sum but still raise the multiplier.
        int cpu = 0;
        int levelFactor = 0;

        foreach (XKeyscoreGraphNode node in nodes)
        {
            XKeyscoreEntity entity = node.GetEntity ();

            if (entity != null)
            {
                cpu += entity.itemLevel * CpuByLevel;
            }

            levelFactor += 1;
        }

        foreach (XKeyscorePattern pattern in activePatterns)
        {
            cpu += pattern.itemLevel * CpuByLevel;
            levelFactor += 1;
        }

        cpu = (cpu * levelFactor) * CpuFactor;

        rightGage.SetValue (cpu);
    }

    //----------------------------------------------------------------------------------
    // begin analysis
    //----------------------------------------------------------------------------------
    public void StartAnalysis ()
    {
        if (!analysing)
        {
            // A run needs no run in progress and at least two nodes; file nodes from the previous
            // run are discarded so results reflect this run only.
            if (nodes.Count > 1)
            {
                foreach (XKeyscoreGraphFileNode file in files)
                {
                    file.Kill ();
                }

                files.Clear ();

                analysing = true;

                waveform.FadeIn (0f, 0f);
                // The coroutine is started by name so StopAnalysis can stop it with StopCoroutine
                // using the same name.
                StartCoroutine ("Analysing");
                polygraph.FadeIn (0f, 0f);
                rightSection.Lock ();
                startBtn.StartProcessing ();

                // Records the run with CaseFile and hides tutorials 0 to 2, which marks them
                // completed.
                CaseFile.GetInstance ().RegisterActivity ("xkeyscore");
                HideTutorial (0);
                HideTutorial (1);
                HideTutorial (2);
            }
        }
    }

    //----------------------------------------------------------------------------------
    public bool IsAnalysing ()
    {
        return analysing;
    }

    //----------------------------------------------------------------------------------
    // analyse
    //----------------------------------------------------------------------------------
    private IEnumerator Analysing ()
    {
        float analyseTime = 0f;
        // Run length is fixed at the start from the gage value; 36 CPU at 0.25 gives 9 seconds,
        // and a zero total makes progress infinite so the loop ends after its first pass.
        float totalTime = rightGage.GetValue () * SecondsByCpu;
        float progress = 0f;

        foreach (XKeyscorePattern pattern in activePatterns)
        {
            pattern.SetProgress (progress);
        }

        // generate line art
        RectTransform rect = GetComponent <RectTransform> ();
        // Two temporary lines are created and each frame re-anchored between random children of
        // random nodes; they are removed after the loop or by StopAnalysis.
        analysisLines.Add (lineDrawer.DrawDynamicLine ("analyse-1", rect, rect));
        analysisLines.Add (lineDrawer.DrawDynamicLine ("analyse-2", rect, rect));

        while (progress < 1f)
        {
            analyseTime += Time.deltaTime;

            foreach (GameObject line in analysisLines)
            {
                // Lines are recolored every frame, so a theme change during the run shows at once.
                line.GetComponent <RawImage> ().color = GameController.GetInstance ().theme.baseColor;
                line.GetComponent <LineObjectDynamic> ().startPoint = PickRandomNode ();
                line.GetComponent <LineObjectDynamic> ().endPoint = PickRandomNode ();
            }

            // Progress runs from 0 to 1 and drives each active pattern's progress display and the
            // button countdown.
            progress = analyseTime / totalTime;

            foreach (XKeyscorePattern pattern in activePatterns)
            {
                pattern.SetProgress (progress);
            }

            startBtn.SetCountdown (totalTime - analyseTime);

            // Yielding until end of frame lets one frame pass per iteration, so analyseTime
            // follows real time.
            yield return new WaitForEndOfFrame ();

            if (!analyseAudio.isPlaying)
            {
                analyseAudio.Play ();
            }
        }

        // Set when any entity set has at least two ids on the graph without being fully covered.
        bool isPartial = false;

        // analyse results
        foreach (JSONNode record in data ["data"] ["records"].AsArray)
        {
            foreach (XKeyscorePattern pattern in activePatterns)
            {
                if (pattern.id == record ["pattern"].Value)
                {
                    foreach (JSONNode set in record ["entities"].AsArray)
                    {
                        bool found = true;
                        int matched = 0;

                        foreach (JSONNode r in set.AsArray)
                        {
                            if (!IsNodeActive (r.Value))
                            {
                                found = false;
                            }
                            else
                            {
                                matched += 1;
                            }
                        }

                        if (!found && matched >= 2)
                        {
                            isPartial = true;
                        }

                        // The IsFileExists check keeps one file node per record id even when
                        // several sets of that record match.
                        if (found && !IsFileExists (record ["id"].Value))
                        {
                            XKeyscoreGraphFileNode node = Instantiate (newFileNode);
                            node.transform.SetParent (nodeContainer, false);
                            node.centerOfGravity = nodeContainer;
                            node.strTitle = record ["title"].Value;
                            node.title.text = record ["title"].Value;
                            node.id = record ["id"].Value;
                            node.SetData (record ["config"]);
                            
                            // create lines
                            foreach (JSONNode r in set.AsArray)
                            {
                                // One line per entity in the set, from the file node to a random
                                // child of the first node holding that entity; the line is named
                                // from the record id and entity id.
                                GameObject fileNodeLine = lineDrawer.DrawDynamicLine ("file-" + record ["id"].Value + "-" + r.Value, node.GetComponent <RectTransform> (), PickRandomNode (r.Value));
                                fileNodeLine.GetComponent <RawImage> ().color = GameController.GetInstance ().theme.baseColor;
                                fileLines.Add (fileNodeLine);
                            }
                            
                            files.Add (node);
                        }
                    }
                }
            }
        }

        // cleanup drawn lines
        foreach (GameObject line in analysisLines)
        {
            // Only the animation lines are removed here; the file lines stay until Reset clears
            // all lines.
            lineDrawer.RemoveLine (line.name);
        }

        // show results box
        if (files.Count > 0)
        {
            resultBox.PlaySuccessAudio ();
            resultBox.Hide ();
        }
        else if (isPartial)
        {
            resultBox.SetPartial ("Continue");
            resultBox.Show ();
        }
        else
        {
            resultBox.SetFail ("Try another combination");
            resultBox.Show ();
        }

        // reset
        StopAnalysis ();
    }

    //----------------------------------------------------------------------------------
    public void ShowFile (XKeyscoreGraphFileNode node)
    {
        // Hands the clicked file node to the record viewer.
        XKeyscoreRecordViewer.GetInstance ().ShowRecord (node);
    }

    //----------------------------------------------------------------------------------
    public void SearchEntity ()
    {
        // Non-empty text shows entities whose title contains it, ignoring case, plus every
        // activated entity, and hides the rest. Shown non-activated items move to the first
        // sibling position, so later matches end up above earlier ones. SetAudio gets true only
        // for the first item shown or hidden in the pass.
        string search = entitySearchField.text;

        if (search.Length > 0)
        {
            bool first = true;

            foreach (XKeyscoreEntity entity in entityInventory)
            {
                if (entity.title.text.ToLower ().Contains (search.ToLower ()) || entity.activated)
                {
                    if (!entity.gameObject.activeSelf)
                    {
                        entity.SetAudio (first).gameObject.SetActive (true);
                        first = false;
                    }

                    if (!entity.activated)
                    {
                        entity.transform.SetSiblingIndex (0);
                    }
                }
                else
                {
                    entity.SetAudio (first).Hide ();
                    first = false;
                }
            }
        }
        else
        {
            FilterEntities ();
        }
    }

    //----------------------------------------------------------------------------------
    public void FilterEntities ()
    {
        // An entity is hidden when IsAutoFiltered returns false for its id; otherwise it is shown
        // when its category is active or it is activated, and hidden if neither holds. Sibling
        // order and the first flag follow the same rules as SearchEntity.
        bool first = true;

        foreach (XKeyscoreEntity entity in entityInventory)
        {
            if (!entityFilters.IsAutoFiltered (entity.id))
            {
                entity.SetAudio (first).Hide ();
                first = false;
            }
            else if (entityFilters.IsCategoryActive (entity.itemClass) || entity.activated)
            {
                if (!entity.gameObject.activeSelf)
                {
                    entity.SetAudio (first).gameObject.SetActive (true);
                    first = false;
                }

                if (!entity.activated)
                {
                    entity.transform.SetSiblingIndex (0);
                }
            }
            else
            {
                entity.SetAudio (first).Hide ();
                first = false;
            }
        }
    }

    //----------------------------------------------------------------------------------
    public void SearchPattern ()
    {
        // Same rules as SearchEntity, applied to the pattern list and its search field.
        string search = patternSearchField.text;

        if (search.Length > 0)
        {
            bool first = true;

            foreach (XKeyscorePattern pattern in patternInventory)
            {
                if (pattern.title.text.ToLower ().Contains (search.ToLower ()) || pattern.activated)
                {
                    if (!pattern.gameObject.activeSelf)
                    {
                        pattern.SetAudio (first).gameObject.SetActive (true);
                        first = false;
                    }

                    if (!pattern.activated)
                    {
                        pattern.transform.SetSiblingIndex (0);
                    }
                }
                else
                {
                    pattern.SetAudio (first).Hide ();
                    first = false;
                }
            }
        }
        else
        {
            FilterPatterns ();
        }
    }

    //----------------------------------------------------------------------------------
    public void FilterPatterns ()
    {
        // Same rules as FilterEntities, applied to the pattern list and its filter panel.
        bool first = true;

        foreach (XKeyscorePattern pattern in patternInventory)
        {
            if (!patternFilters.IsAutoFiltered (pattern.id))
            {
                pattern.SetAudio (first).Hide ();
                first = false;
            }
            else if (patternFilters.IsCategoryActive (pattern.itemClass) || pattern.activated)
            {
                if (!pattern.gameObject.activeSelf)
                {
                    pattern.SetAudio (first).gameObject.SetActive (true);
                    first = false;
                }

                if (!pattern.activated)
                {
                    pattern.transform.SetSiblingIndex (0);
                }
            }
            else
            {
                pattern.SetAudio (first).Hide ();
                first = false;
            }
        }
    }

    //----------------------------------------------------------------------------------
    // Unlock an XKeyscore item (such as a Pattern)
    //----------------------------------------------------------------------------------
    public void UnlockItem (string item, bool soft = false, string desc = null, string voice = null)
    {
        // Items not yet listed are bought through PlayFab in the XKeyscore catalog; the soft path
        // only reloads the inventory, while the other path shows the loot box. An item already
        // owned opens view 4 with the loot box only when not soft.
        if (!ItemInInventory (item))
        {
            if (soft)
            {
                PlayFabController.GetInstance ().PurchaseItem (item, "XKeyscore", true, OnPurchaseCompleteSoft, OnPurchaseError);
            }
            else
            {
                PlayFabController.GetInstance ().PurchaseItem (item, "XKeyscore", true, OnPurchaseComplete, OnPurchaseError);
            }
        }
        else
        {
            if (!soft)
            {
                ARController.GetInstance ().OpenView (4);
                XKeyscoreLootBox.GetInstance ().SetExistingEntityItem (item, desc, voice);
                XKeyscoreLootBox.GetInstance ().AnimIn ();
            }
        }

        // Saved for OnPurchaseComplete, which reads them when the purchase callback arrives.
        lootDescription = desc;
        lootVoiceover = voice;
    }

    //----------------------------------------------------------------------------------
    // Is the file item in the users inventory?
    //----------------------------------------------------------------------------------
    public bool ItemInInventory (string item)
    {
        // Checks only the UI lists built from the inventory, so it returns false before
        // OnInventorySuccess has run and for ids left out of the lists, such as alpha-tagged
        // items.
        foreach (XKeyscoreEntity entity in entityInventory)
        {
            if (entity.id == item)
            {
                return true;
            }
        }

        foreach (XKeyscorePattern pattern in patternInventory)
        {
            if (pattern.id == item)
            {
                return true;
            }
        }

        return false;
    }

    // essentially give the user some loot
    //----------------------------------------------------------------------------------
    public void OnPurchaseComplete (List<ItemInstance> grantedItems)
    {
        // Shows the granted items in the loot box with the description and voiceover saved by the
        // last UnlockItem.
        ARController.GetInstance ().OpenView (4);
        XKeyscoreLootBox.GetInstance ().SetItems (grantedItems, lootDescription, lootVoiceover);
        XKeyscoreLootBox.GetInstance ().AnimIn ();
    }

    // essentially give the user some loot
    //----------------------------------------------------------------------------------
    public void OnPurchaseCompleteSoft (List<ItemInstance> grantedItems)
    {
        // A soft purchase only reloads the inventory, which rebuilds the lists and reruns
        // CheckStartPack.
        PlayFabController.GetInstance ().GetInventory (OnInventorySuccess, OnPlayFabError);
    }

    //----------------------------------------------------------------------------------
    public void OnPurchaseError (string e)
    {
        Debug.LogError (e);
    }

    //----------------------------------------------------------------------------------
    private bool IsNodeActive (string id)
    {
        // True when any graph node holds an item with this id; Analysing uses it to match entity
        // sets.
        foreach (XKeyscoreGraphNode node in nodes)
        {
            if (node.GetItem ().id == id)
            {
                return true;
            }
        }

        return false;
    }

    //----------------------------------------------------------------------------------
    private bool IsFileExists (string id)
    {
        foreach (XKeyscoreGraphFileNode file in files)
        {
            if (file.id == id)
            {
                return true;
            }
        }

        return false;
    }

    //----------------------------------------------------------------------------------
    private void StopAnalysis ()
    {
        // Also runs when no run is active, from Reset and RemoveNode. It resets pattern progress
        // to 0, removes the animation lines, hides the effects and unlocks the pattern section,
        // which Reset then locks again.
        StopCoroutine ("Analysing");
        analysing = false;

        foreach (XKeyscorePattern pattern in activePatterns)
        {
            pattern.SetProgress (0f);
        }

        foreach (GameObject line in analysisLines)
        {
            lineDrawer.RemoveLine (line.name);
        }

        analysisLines.Clear ();
        waveform.FadeOut (0f);
        polygraph.FadeOut (0f);
        rightSection.Unlock ();
        startBtn.StopProcessing ();
    }

    //----------------------------------------------------------------------------------
    private RectTransform PickRandomNode (string id)
    {
        // Returns a random child of the first node holding the id, or null when no node does; i
        // tracks the loop position to index the list.
        int i = 0;

        foreach (XKeyscoreGraphNode node in nodes)
        {
            if (node.GetItem ().id == id)
            {
                return nodes [i].children [UnityEngine.Random.Range (0, nodes [i].children.Count)].GetComponent <RectTransform> ();
            }

            i += 1;
        }

        return null;
    }

    //----------------------------------------------------------------------------------
    private RectTransform PickRandomNode (int index)
    {
        return nodes [index].children [UnityEngine.Random.Range (0, nodes [index].children.Count)].GetComponent <RectTransform> ();
    }

    //----------------------------------------------------------------------------------
    private RectTransform PickRandomNode ()
    {
        // Integer Random.Range excludes its upper bound, so i spans every node index, and the same
        // holds for the child index below.
        int i = UnityEngine.Random.Range (0, nodes.Count);
        return nodes [i].children [UnityEngine.Random.Range (0, nodes [i].children.Count)].GetComponent <RectTransform> ();
    }

    //----------------------------------------------------------------------------------
    public void RefreshTheme (Theme t)
    {
        // Only lines to file nodes are recolored here; the analysis lines take the theme color
        // each frame.
        foreach (GameObject line in fileLines)
        {
            line.GetComponent <RawImage> ().color = t.baseColor;
        }
    }

    public void HideGraph ()
    {
        nodeContainer.gameObject.SetActive (false);
    }

    public void ShowGraph ()
    {
        nodeContainer.gameObject.SetActive (true);
    }

    /// <summary>
    /// Linear search of the entity list by id; returns null when absent.
    /// </summary>
    public XKeyscoreEntity GetEntity (string id)
    {
        foreach (XKeyscoreEntity i in entityInventory)
        {
            if (i.id == id)
            {
                return i;
            }
        }

        return null;
    }

    /// <summary>
    /// Linear search of the pattern list by id; returns null when absent.
    /// </summary>
    public XKeyscorePattern GetPattern (string id)
    {
        foreach (XKeyscorePattern i in patternInventory)
        {
            if (i.id == id)
            {
                return i;
            }
        }

        return null;
    }

    public void SetCurrentDraggingNode (XKeyscoreGraphNode node)
    {
        selectedNode = node;
    }

    public XKeyscoreGraphNode GetCurrentSelectedNode ()
    {
        return selectedNode;
    }

    /// <summary>
    /// Checks graph nodes and file nodes alike; true if any one of them is being dragged.
    /// </summary>
    public bool isAnyNodeDragging ()
    {
        foreach (XKeyscoreGraphNode n in nodes)
        {
            if (n.dragging)
            {
                return true;
            }
        }

        foreach (XKeyscoreGraphFileNode f in files)
        {
            if (f.dragging)
            {
                return true;
            }
        }

        return false;
    }

    public void ShowTutorial (int t)
    {
        // Tutorials appear only after entities have loaded; tutorial t maps to completion id 10 +
        // t, so indices 0 to 2 use ids 10 to 12, and indices beyond the list are ignored.
        if(entityInventory.Count > 0)
        {
            if (t < tutorials.Count && !PlayerController.GetInstance ().IsCompletedTutorial (10 + t))
            {
                tutorials [t].GlitchIn (0f);
            }
        }
    }

    /// <summary>
    /// Hiding marks the tutorial completed and saves the player only the first time; later calls
    /// just play the fade-out, and nothing happens before entities have loaded.
    /// </summary>
    private void HideTutorial (int t)
    {
        if (entityInventory.Count > 0)
        {
            if (t < tutorials.Count)
            {
                if (!PlayerController.GetInstance ().IsCompletedTutorial (10 + t))
                {
                    PlayerController.GetInstance ().SetCompletedTutorial (10 + t);
                    PlayerController.GetInstance ().Save ();
                }

                tutorials [t].GlitchOut (0f);
            }
        }
    }
}
