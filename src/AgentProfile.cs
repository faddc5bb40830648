/*
 * Drives the agent profile screen, which shows PlayFab catalog items as cards that start locked
 * and are unlocked from the player's inventory. Catalog callbacks run RenderCatalog, which builds
 * the cards and then requests the inventory. OnInventorySuccess unlocks owned cards, updates the
 * intel counters and applies title and filter state. The fields items, allCatalogItems,
 * fullInventory and foxacidInventory are the shared state that later lookups, coupon and grant
 * flows, and revokes read. Player stats, titles, coupons, granted items and the fade in and out of
 * the panel are handled through the same singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ExitGames.Client.Photon;
using PlayFab.ClientModels;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class AgentProfile : MonoBehaviour {
    /// <summary>
    /// Cards from the latest grant or coupon unlock, destroyed and rebuilt on each unlock;
    /// Packages-class cards are never added.
    /// </summary>
    public List<ProfileItem> unlockItems = new List<ProfileItem>();

    /// <summary>
    /// Set in Start, so GetInstance returns null until this component has started.
    /// </summary>
    private static AgentProfile instance;
    public Text agentName;
    public Text faction;
    public CanvasGroup grp;
    public CanvasGroup inner;
    public ProfileItem itemObj;
    public Transform itemContainer;
    public Transform skinContainer;
    public Transform gamePassContainer;
    public Transform missionContainer;
    public Transform medalsContainer;

    public bool isVisible;
    public Scrollbar scroll;

    public AudioSource audioSrc;
    public AudioClip audioBoot;

    public List<CanvasTab> tabs;
    public Text hvmCnt;
    public Text intelCnt;
    public ProgressCircle hivemindProgress;
    public ProgressCircle intelProgress;

    public List<ProfileItem> intelRef;
    public List<CanvasTab> filters;

    private int totalIntel;
    private int totalSkin;
    /// <summary>
    /// Never read or written by any member shown.
    /// </summary>
    private int totaltGamepass;

    public InputField couponInput;
    public DynamicBox unlockBox;
    public Transform unlockContainer;

    public CouponErrorMessage couponErrorMessage;
    /// <summary>
    /// Every card built by RenderCatalog; it only grows, and lookups by id return the first match.
    /// </summary>
    List<ProfileItem> items = new List<ProfileItem> ();
    List<CatalogItem> allCatalogItems = new List<CatalogItem> ();
    List<ItemInstance> fullInventory = new List<ItemInstance> ();
    List<StatisticValue> agentStats = new List<StatisticValue> ();

    public ProfileItem packageItem;
    public List<CatalogItem> foxacidCatalog;
    public List<ItemInstance> foxacidInventory;
    public TextAsset missionInventory;

    /// <summary>
    /// Returns the scene singleton; callers get null if Start has not run yet.
    /// </summary>
    public static AgentProfile GetInstance () {
        return instance;
    }

    private void Start () {
        instance = this;
        grp.alpha = 0f;
        grp.interactable = false;
        grp.blocksRaycasts = false;

        SelectTab (tabs[0]);
    }

    /// <summary>
    /// Pushes the current theme to every child that has a RefreshTheme method; children without one
    /// are skipped.
    /// </summary>
    private void OnEnable () {
        if (GameController.GetInstance () != null) {
            gameObject.BroadcastMessage ("RefreshTheme", GameController.GetInstance ().theme, SendMessageOptions.DontRequireReceiver);
        }
    }

    public void LoadCatalog () {
        PlayFabController.GetInstance ().GetCatalog ("Item", OnCatalogSuccess, OnError);
    }

    public void LoadCatalogFoxacid () {
        PlayFabController.GetInstance ().GetCatalog ("Foxacid", OnCatalogFoxacidSuccess, OnError);
    }

    /// <summary>
    /// Bundles share OnCatalogSuccess with the Item catalog, so both add cards and entries to the
    /// same lists.
    /// </summary>
    public void LoadCatalogBundle () {
        PlayFabController.GetInstance ().GetCatalog ("Bundles", OnCatalogSuccess, OnError);
    }

    public void LoadInventory () {
        PlayFabController.GetInstance ().GetInventory (OnInventorySuccess, OnError);
    }

    public void LoadStats () {
        PlayFabController.GetInstance ().GetPlayerStats (OnStatsSuccess, OnError);
    }

    /// <summary>
    /// An empty stats list is treated as a new player, and the InitReputation cloud script seeds
    /// the values.
    /// </summary>
    public void OnStatsSuccess (List<StatisticValue> s) {
        agentStats = s;

        if (agentStats.Count == 0) {
            InitReputation ();
        }
    }

    public void InitReputation () {
        PlayFabController.GetInstance ().ExecuteCloudScript ("InitReputation", OnInitReputation, OnError);
    }

    /// <summary>
    /// Replaces the local stats with the script's "stats" array, reading each entry's StatisticName
    /// and Value.
    /// </summary>
    public void OnInitReputation (JSONNode r) {
        agentStats.Clear ();
        foreach (JSONNode a in r["stats"].AsArray) {
           
            StatisticValue s = new StatisticValue () {

                StatisticName = a["StatisticName"].Value,
                Value = a["Value"].AsInt
            };
            
            agentStats.Add (s);
        }
    }

    /// <summary>
    /// Linear search that returns the first matching statistic's value, or 0 when the name is
    /// absent.
    /// </summary>
    public int GetAgentStat (string s) {
        foreach (StatisticValue a in agentStats) {
            if (a.StatisticName == s) {
                return a.Value;
            }
        }
        return 0;
    }

    public void OnCatalogSuccess (List<CatalogItem> catalog) {
        StartCoroutine (RenderCatalog (catalog));
    }

    public void OnCatalogFoxacidSuccess (List<CatalogItem> catalog) {
        foxacidCatalog = catalog;
    }

    /// <summary>
    /// Resets the intel and skin totals on each call, while items and allCatalogItems keep the
    /// entries from earlier calls. The saved title is restored first. LoadInventory runs only after
    /// every card exists, so unlocking can find them all.
    /// </summary>
    public IEnumerator RenderCatalog (List<CatalogItem> catalog) {
        GetTitleAndIconFromData ();
        totalIntel = 0;
        totalSkin = 0;
        foreach (CatalogItem i in catalog) {
            allCatalogItems.Add (i);
            // Bundles and entries with no CustomData get no card, but they are still recorded in
            // allCatalogItems.
            if (i.ItemClass != "Bundle") {
                if (i.CustomData != null) {
                    ProfileItem item = Instantiate (itemObj);

                    if (i.ItemClass == "Intelligence") {
                        item.transform.SetParent (itemContainer, false);
                    } else if (i.ItemClass == "Skin") {
                        item.transform.SetParent (skinContainer, false);

                    } else if (i.ItemClass == "Mission") {
                        item.transform.SetParent (missionContainer, false);
                    } else if (i.ItemClass == "Titles") {
                        item.transform.SetParent (medalsContainer, false);
                    } else if (i.ItemClass == "Packages") {
                        item.transform.SetParent (medalsContainer, false);
                    } else {
                        item.transform.SetParent (gamePassContainer, false);
                    }

                    // CustomData is expected to read "Level : N"; for example "Level : 3" becomes
                    // "03" and parses to 3. Any other text makes int.Parse throw a
                    // FormatException, which ends the coroutine before LoadInventory is called.
                    int level = int.Parse (i.CustomData.Replace ("Level : ", "0"));

                    item.id = i.ItemId;
                    item.SetIcon (i.ItemImageUrl);
                    item.SetTitle (i.DisplayName);
                    item.SetDescription (i.Description);
                    item.SetLevel (level);
                    item.SetItemClass (i.ItemClass);
                    item.Lock ();

                    items.Add (item);

                    if (i.ItemClass == "Intelligence") {
                        totalIntel++;
                    }
                    if (i.ItemClass == "Skin") {
                        totalSkin++;
                    }

                    // Waits one frame per card so a large catalog is built over several frames;
                    // the Developper check reads the card's itemClass after this wait.
                    yield return new WaitForEndOfFrame ();
                    if (item.itemClass == "Developper") {
                        item.gameObject.SetActive (false);
                    }
                }
            }
        }

        LoadInventory ();
    }

    /// <summary>
    /// Matches each inventory entry against every card. A match unlocks the card and adds it to
    /// intelRef, whatever its class. A non-match resets that card's icon texture to its itemIcon.
    /// This runs for every pair, so one card can be reset many times.
    /// </summary>
    public void OnInventorySuccess (List<ItemInstance> inventory) {
        fullInventory = inventory;
        int intelItem = 0;
        int skinItem = 0;
        intelRef.Clear ();
        foxacidInventory.Clear ();
        foreach (ItemInstance i in inventory) {

            // Items owned from the Foxacid catalog are kept apart for CheckFoxacidId,
            // CheckFoxacidItem and the base kit check.
            if (i.CatalogVersion == "Foxacid") {
                foxacidInventory.Add (i);
            }
            
            foreach (ProfileItem item in items) {

                if (i.ItemId == item.id) {
                    item.Unlock ();
                    intelRef.Add (item);

                    if (i.ItemClass == "Intelligence") {
                        intelItem++;
                    }
                    if (i.ItemClass == "Skin") {
                        skinItem++;
                    }
               
                } else {
                   item.icon.texture = item.itemIcon;
                }
            }
        }

        // Integer percentage; for example 3 of 8 intel owned gives 300 / 8 = 37. When the catalog
        // has no intel the circle is left unchanged.
        if (totalIntel > 0) {
            intelProgress.SetValue (100 * intelItem / totalIntel);
        }

        intelCnt.text = "[ " + intelItem.ToString () + "/" + totalIntel.ToString () + " INTEL ]";
        OS.GetInstance().RefreshNav ();
        // Runs after the inventory is known, so the base kit check and the developer title see the
        // current ownership.
        CheckOldItems ();
        CheckForDevTitle ();
        ActivateFilter (filters[0]);
    }

    public List<CatalogItem> GetAllCatalogItems () {
        return allCatalogItems;
    }

    /// <summary>
    /// A player with no Foxacid items is sold "base_kit". The success path reloads the inventory,
    /// which calls this check again; once the kit shows up in the inventory, it stops buying.
    /// </summary>
    public void CheckOldItems () {
        if (foxacidInventory != null) {

            if (foxacidInventory.Count == 0) {
                PlayFabController.GetInstance ().PurchaseItem ("base_kit", "Foxacid", OnPurchaseSuccess, OnError);
            }
        }
      
    }

    /// <summary>
    /// Only for developer accounts: puppet_master is chosen as the title, and every other Titles
    /// card is locked again, even if the player owns it.
    /// </summary>
    public void CheckForDevTitle () {
        if (GameController.GetInstance().isDevelopper) {

            foreach (ProfileItem a in items) {
                if (a.id == "puppet_master") {
                    ChooseAgentTitleAndIcon (a);

                } else if (a.itemClass == "Titles") {
                    a.Lock ();
                }
            }
        }
    }

    /// <summary>
    /// Applies the title in four places: the location view, PlayerController (which is then saved),
    /// the Photon player property "titleID", and, when in a room, a broadcast to the other players.
    /// </summary>
    public void ChooseAgentTitleAndIcon (ProfileItem pTitle) {
        VirtualLocation.GetInstance ().ShowTitle (pTitle.title.text);
        StartCoroutine (LoadTitleImg (pTitle));
        PlayerController.GetInstance ().SetTitleIconURL (pTitle.iconURL);
        PlayerController.GetInstance ().SetTitleID (pTitle.id);
        PlayerController.GetInstance ().SetTitle (pTitle.title.text);
        PlayerController.GetInstance ().Save ();

        ExitGames.Client.Photon.Hashtable o = new ExitGames.Client.Photon.Hashtable ();
        o.Add ("titleID", pTitle.id);
        PhotonNetwork.player.SetCustomProperties (o);

        if (PhotonController.GetInstance ().isInRoom) {
            PhotonController.GetInstance ().ShareChangeTitle (pTitle.id, PhotonNetwork.player.NickName);
        }
        // Developper-class titles leave the chosen markers on all cards unchanged; otherwise only
        // the chosen card's marker is shown.
        if (pTitle.itemClass != "Developper") {
            foreach (ProfileItem item in items) {
                if (item == pTitle) {
                    item.chosenIconGrp.alpha = 1f;
                } else {
                    item.chosenIconGrp.alpha = 0f;
                }
            }
        }
        
        
    }

    /// <summary>
    /// If the card's icon has not loaded yet, it waits 1 s and retries through CheckForDevTitle, so
    /// the retry only re-applies the title for developer accounts.
    /// </summary>
    IEnumerator LoadTitleImg (ProfileItem pItem) {

        if (pItem.icon.texture != null) {
            VirtualLocation.GetInstance ().ShowTitleImg (pItem.icon.texture);
        } else {
            yield return new WaitForSeconds (1f);
            CheckForDevTitle ();
        }

    }

    /// <summary>
    /// Restores the saved title only when both the saved title id and the icon URL are non-null,
    /// and republishes the id to Photon.
    /// </summary>
    public void GetTitleAndIconFromData () {
        if (PlayerController.GetInstance ().GetTitleID () != null && PlayerController.GetInstance ().GetTitleIconUrl () != null) {
            string title = PlayerController.GetInstance ().GetTitle ();
            string url = PlayerController.GetInstance ().GetTitleIconUrl ();
            Debug.LogWarning (title + " and " + url);
            VirtualLocation.GetInstance ().ShowTitle (title);
            MediaLoader.GetInstance ().GetImage (url, OnGetTitleIconURL, null, false);
            ExitGames.Client.Photon.Hashtable o = new ExitGames.Client.Photon.Hashtable ();
            o.Add ("titleID", PlayerController.GetInstance ().GetTitleID ());
            PhotonNetwork.player.SetCustomProperties (o);
        }
    }

    public void OnGetTitleIconURL (Texture2D tex) {
        VirtualLocation.GetInstance ().ShowTitleImg (tex);
    }



    /// <summary>
    /// The 0.5 s delay before reloading gives the purchase time to show up in the inventory.
    /// </summary>
    public void OnPurchaseSuccess (string catalog) {
        StartCoroutine (GiveItem ());
        Debug.Log (catalog);
    }

    IEnumerator GiveItem () {
        yield return new WaitForSeconds (0.5f);
        LoadInventory ();
    }

    public void OnError (string e) {
        Debug.LogError (e);
    }

    /// <summary>
    /// The inner group flickers after a 0.5 s delay: three 0.05 s yoyo loops go 0 to 1, 1 to 0, 0
    /// to 1, so it ends fully visible. Hivemind progress and reputation are recomputed each time
    /// the panel opens.
    /// </summary>
    public void FadeIn () {
        gameObject.SetActive (true);
        isVisible = true;
        scroll.value = 1f;

        DOTween.Kill (grp, false);
        grp.DOFade (1f, 0.2f);
        grp.interactable = true;
        grp.blocksRaycasts = true;

        inner.alpha = 0f;
        DOTween.Kill (inner, false);
        inner.DOFade (1f, 0.05f).SetLoops (3, LoopType.Yoyo).SetDelay (0.5f);

        audioSrc.clip = audioBoot;
        audioSrc.Play ();
        UpdateHivemindProgress ();

        ReputationPanel.GetInstance ().RefreshReputation ();
    }

    /// <summary>
    /// The object is deactivated at once, in the same call that starts the delayed fades.
    /// </summary>
    public void FadeOut () {
        isVisible = false;

        DOTween.Kill (grp, false);
        grp.DOFade (0f, 0.2f).SetDelay (0.5f);
        grp.interactable = false;
        grp.blocksRaycasts = false;

        DOTween.Kill (inner, false);
        inner.DOFade (0f, 0.05f).SetLoops (3, LoopType.Yoyo);

        gameObject.SetActive (false);
    }

    //Navigation event
    public void SelectTab (CanvasTab tab) {
        // The chosen tab waits 0.2 s before fading in, which matches the 0.2 s fade-out of the tab
        // being hidden.
        foreach (CanvasTab t in tabs) {
            if (t == tab) {
                t.Show (0.2f);
            } else {
                t.Hide ();
            }
        }
    }

    public void RefreshCircle () {
        hivemindProgress.RefreshTheme (GameController.GetInstance ().theme);
        intelProgress.RefreshTheme (GameController.GetInstance ().theme);
        FirewallView.GetInstance ().RefreshTheme (GameController.GetInstance ().theme);
    }

    public ProfileItem GetItemById (string id) {
        foreach (ProfileItem item in items) {
            if (item.id == id) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts every node in every hivemind layer and how many the player has hacked. For example,
    /// 12 hacked of 40 gives 30%. When there are no nodes, totalNode is 0 and the division throws
    /// DivideByZeroException.
    /// </summary>
    public void UpdateHivemindProgress () {
        int totalNode = 0;
        int hackedNode = 0;

        foreach (HivemindLayer h in ARController.GetInstance().hivemindView.layers) {
            foreach (JSONNode n in h.nodes.AsArray) {

                if (PlayerController.GetInstance().IsHVMHacked (n["id"].AsInt)) {
                    hackedNode++;
                }
                totalNode++;
            }
        }

        hivemindProgress.SetValue (100 * hackedNode / totalNode);
        hvmCnt.text = "[ " + hackedNode.ToString () + " NODES ]";
    }

    public void ActivateFilter (CanvasTab f) {
        foreach (CanvasTab tab in filters) {
            if (tab == f) {
                tab.Show (0.2f);
                // Retargets scroll to the visible filter's scrollbar, so later resets in FadeIn
                // and RefreshScroll move that list.
                scroll = tab.GetComponent<ScrollRect> ().verticalScrollbar;
            } else {
                tab.Hide ();
            }
        }

        // The layout is forced to update, and the scrollbar is set after 0.2 s, once the tab's
        // fade-in has begun.
        Canvas.ForceUpdateCanvases ();
        StartCoroutine ("RefreshScroll");
    }

    IEnumerator RefreshScroll () {
        yield return new WaitForSeconds (0.2f);
        scroll.value = 1f;
    }

    /// <summary>
    /// Returns true only when at least one card with this id exists and is still locked; an owned
    /// or unknown id returns false.
    /// </summary>
    public bool CheckItemId (string itemId) {

        bool found = false;

        foreach (ProfileItem item in items) {
            if (item.id == itemId) {
                if (item.isLocked == true) {
                    found = true;
                }
            }
        }

        if (!found) {
            return false;
        }

        return true;
    }

    public bool CheckFoxacidId (string itemId) {
        foreach (ItemInstance i in foxacidInventory) {
            if (i.ItemId == itemId) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first Foxacid inventory entry, or null when there is none.
    /// </summary>
    public ItemInstance CheckFoxacidItem () {
        foreach (ItemInstance i in foxacidInventory) {
            return i;
        }
        return null;
    }

    /// <summary>
    /// The input is cleared as soon as the request is sent, whatever the outcome; the result
    /// arrives through OnCouponSuccess or OnCouponError.
    /// </summary>
    public void RedeemCoupon () {
        couponErrorMessage.FadeOut ();
        if (!string.IsNullOrEmpty (couponInput.text)) {
            PlayFabController.GetInstance ().RedeemCoupon (couponInput.text, OnCouponSuccess, OnCouponError);
            couponInput.text = string.Empty;
        }

    }

    public void GrantItem (string itemTitle, string catalog) {
        PlayFabController.GetInstance ().PurchaseItem (itemTitle, catalog, true, OnItemSuccess, OnItemError);
        Debug.Log (itemTitle);
        Debug.Log (catalog);
    }

    public void OnItemSuccess (List<ItemInstance> i) {

        DelayTestFoxacid (i);
        Debug.Log ("is work");
    }

    public void OnItemError (string msg) {
        Debug.Log (msg);
    }

    public void OnCouponError (string msg) {
        couponErrorMessage.ShowError (msg);
    }

    public void OnCouponSuccess (List<ItemInstance> grantedItems) {
        StartCoroutine (DelayTest (grantedItems));
    }

    /// <summary>
    /// Builds unlock cards from foxacidCatalog data, since the Foxacid items have no card in items.
    /// Each granted item takes the first catalog match. Only the first card built is placed in
    /// unlockContainer, because both branches need firstItem to be false; later cards stay at the
    /// scene root.
    /// </summary>
    private void DelayTestFoxacid (List<ItemInstance> grantedItems) {
        bool firstItem = false;

        foreach (ProfileItem a in unlockItems) {
            Destroy (a.gameObject);
        }

        unlockItems.Clear ();

        foreach (ItemInstance i in grantedItems) {
            foreach (CatalogItem item in foxacidCatalog) {

                if (item.ItemId == i.ItemId) {

                    ProfileItem unlockItem = Instantiate (itemObj);

                    if (i.ItemClass == "Packages" && !firstItem) {
                        unlockItem.transform.SetParent (unlockContainer, false);
                        firstItem = true;

                    } else if (!firstItem) {
                        unlockItem.transform.SetParent (unlockContainer, false);
                        firstItem = true;
                    }

                    int level = int.Parse (item.CustomData.Replace ("Level : ", "0"));
                    unlockItem.SetLevel (level);
                    unlockItem.SetIconUnlock (item.ItemImageUrl);
                    unlockItem.id = item.ItemId;
                    unlockItem.SetTitle (item.DisplayName);
                    unlockItem.SetItemClass (item.ItemClass);

                    if (i.ItemClass != "Packages") {
                        unlockItems.Add (unlockItem);
                    }
                    break;
                }
            }
        }

        LoadInventory ();
        OS.GetInstance().RefreshNav ();
        unlockBox.AnimIn ();
    }

    /// <summary>
    /// Waits 0.1 s, then copies each granted item's already-loaded card (texture, title, level,
    /// class) into an unlocked unlock card. Placement and the Packages rule match DelayTestFoxacid,
    /// and then the inventory is reloaded and the box is shown.
    /// </summary>
    IEnumerator DelayTest (List<ItemInstance> grantedItems) {
        yield return new WaitForSeconds (0.1f);
        bool firstItem = false;
        foreach (ProfileItem a in unlockItems) {
            Destroy (a.gameObject);
        }
        unlockItems.Clear ();
        foreach (ItemInstance i in grantedItems) {
            foreach (ProfileItem item in items) {
                if (item.id == i.ItemId) {

                    ProfileItem unlockItem = Instantiate (itemObj);

                    if (i.ItemClass == "Packages" && !firstItem) {
                        unlockItem.transform.SetParent (unlockContainer, false);
                        firstItem = true;

                    } else if (!firstItem) {
                        unlockItem.transform.SetParent (unlockContainer, false);
                        firstItem = true;
                    }

                    unlockItem.SetIcon (item.icon.texture as Texture2D);
                    unlockItem.id = item.id;
                    unlockItem.SetTitle (item.title.text);
                    unlockItem.SetLevel (item.level);
                    unlockItem.SetItemClass (item.itemClass);
                    unlockItem.Unlock ();

                    if (i.ItemClass != "Packages") {
                        unlockItems.Add (unlockItem);
                    }
                    break;
                }
            }
        }

        LoadInventory ();
        OS.GetInstance().RefreshNav ();
        unlockBox.AnimIn ();
    }

    /// <summary>
    /// Single-item form of DelayTest, with the same delay, placement and reload steps.
    /// </summary>
    IEnumerator DelayTest (ItemInstance grantedItem) {
        yield return new WaitForSeconds (0.1f);
        bool firstItem = false;
        foreach (ProfileItem a in unlockItems) {
            Destroy (a.gameObject);
        }
        unlockItems.Clear ();
        foreach (ProfileItem item in items) {
            if (item.id == grantedItem.ItemId) {

                ProfileItem unlockItem = Instantiate (itemObj);

                if (grantedItem.ItemClass == "Packages" && !firstItem) {
                    unlockItem.transform.SetParent (unlockContainer, false);
                    firstItem = true;

                } else if (!firstItem) {
                    unlockItem.transform.SetParent (unlockContainer, false);
                    firstItem = true;
                }

                unlockItem.SetIcon (item.icon.texture as Texture2D);
                unlockItem.id = item.id;
                unlockItem.SetTitle (item.title.text);
                unlockItem.SetLevel (item.level);
                unlockItem.SetItemClass (item.itemClass);
                unlockItem.Unlock ();

                if (grantedItem.ItemClass != "Packages") {
                    unlockItems.Add (unlockItem);
                }
                break;
            }
        }

        LoadInventory ();
        OS.GetInstance().RefreshNav ();
        unlockBox.AnimIn ();
    }

    /// <summary>
    /// Reads an "items" array of item ids from the text asset and collects the instance id of every
    /// owned instance that has one of those ids. The list is sent in a single batch revoke, and
    /// only when it is non-empty. An id listed twice adds the same instance twice.
    /// </summary>
    public void ClearMissionInventory () {
        JSONNode j = JSON.Parse (missionInventory.text)["items"];

        List<string> reboked = new List<string> ();
        foreach (ItemInstance i in fullInventory) {
            foreach (JSONNode n in j.AsArray) {
                if (i.ItemId == n.Value) {
                    reboked.Add (i.ItemInstanceId);
                }
            }
        }

        if(reboked.Count > 0)
        PlayFabController.GetInstance ().BatchRevoke (reboked);
    }

}
