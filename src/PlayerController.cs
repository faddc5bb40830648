/*
 * Keeps the player's progress, settings, missions and case files for the session and syncs them
 * with PlayFab user data and a local settings file. Start registers the singleton and picks the
 * settings file path. LoadSettings reads only that local file, while Load asks PlayFabController
 * for the stored records and hands them to OnDataComplete, which parses them, fills in defaults,
 * sets isReady and then starts several other game systems in a fixed order. The many Set, Add, Is
 * and Remove helpers change the in-memory lists, and only some of them call Save, so the rest
 * depend on a later Save. Save writes the four records back, plus the settings file, but only once
 * isReady is true. The [Serializable] classes at the end are the shapes that get converted to and
 * from JSON.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Diagnostics;
using PlayFab.ClientModels;
using PlayFab;
using System;
using System.Linq;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Scene singleton that owns the player's persistent state. Other systems reach it through
/// GetInstance instead of holding a reference.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until a Start has run. If several instances start, the
    /// last one wins.
    /// </summary>
    private static PlayerController instance;
    public PlayerData playerData;
    public PlayerSettings playerSettings;
    public PlayerMissions playerMissions;
    public PlayerCaseFiles playerCaseFiles;

    public string agentName;
    public string playFabId;
    public string avatarUrl;

    public Settings settings;
    /// <summary>
    /// Set to true only in OnDataComplete. It gates Save, so nothing is sent to PlayFab or written
    /// to disk before the remote data has been loaded.
    /// </summary>
    public bool isReady;
    public bool isDebug = true;
    private string filePath;
    
    /// <summary>
    /// Returns whatever Start last stored. Callers running before any Start see null.
    /// </summary>
    public static PlayerController GetInstance() {
        return PlayerController.instance;
    }

    void Start()
    {
        PlayerController.instance = this;
        // In the editor, Application.dataPath is the Assets folder, so the file sits in a
        // PlayerData folder beside it, outside the project assets. In a build it lives directly in
        // the data folder.
        if (Application.isEditor)
        {
            filePath = Application.dataPath + "/../PlayerData/playerSettings.dat";
        }
        else
        {
            filePath = Application.dataPath + "/playerSettings.dat";
        }
        
    }
    /// <summary>
    /// Reads settings from the local file only. A missing file, an exception while reading or
    /// parsing, or a null parse result all end in a fresh PlayerSettings with its field defaults.
    /// The result is then applied through settings.InitSettings.
    /// </summary>
    public void LoadSettings()
    {
        if (File.Exists(filePath))
        {
            try
            {
                playerSettings = SerializeJSON.Parse<PlayerSettings>(File.ReadAllText(filePath));
            }
            catch (Exception)
            {
                // The exception is swallowed here on purpose, so the null check below turns any
                // failure into the default settings.
                playerSettings = null;
            }
            if (playerSettings == null)
            {
                playerSettings = new PlayerSettings();
            }
        }
        else
        {
            playerSettings = new PlayerSettings();
        }
        settings.InitSettings();
    }

    /// <summary>
    /// Results arrive through the OnDataComplete or OnError callbacks passed here. The avatar is
    /// set from the current avatarUrl no matter how the data request turns out.
    /// </summary>
    public void Load() {
        PlayFabController.GetInstance().GetPlayerData(OnDataComplete, OnError);
        if (!string.IsNullOrEmpty(avatarUrl)) {
            VirtualLocation.GetInstance().SetAvatar(avatarUrl);
        }
    }

    /// <summary>
    /// Each of the four keys is used only when it is present with a non-empty value. A missing
    /// AgentData is replaced by SetDefaultData, and missing missions or case files become empty
    /// objects. A missing AgentSettings keeps the current playerSettings, for example the one
    /// LoadSettings read, and skips the ViewportContainer init. isReady is set first, so a Save
    /// triggered by any of the calls below is allowed through.
    /// </summary>
    public void OnDataComplete(Dictionary<string, UserDataRecord> data) {
        isReady = true;
        if (data.ContainsKey("AgentData") && !string.IsNullOrEmpty(data["AgentData"].Value))
        {
            playerData = SerializeJSON.Parse<PlayerData>(data["AgentData"].Value);
            // No migration happens here. The stored version is just stamped with the running
            // game's version, so the next Save writes the current value.
            if (playerData.version != GameController.GetInstance().version)
            {
                playerData.version = GameController.GetInstance().version;
            }
        }
        else
        {
            SetDefaultData();
        }

        if (data.ContainsKey("AgentSettings") && !string.IsNullOrEmpty(data["AgentSettings"].Value))
        {
            playerSettings = SerializeJSON.Parse<PlayerSettings>(data["AgentSettings"].Value);
            ViewportContainer.GetInstance().Init();
        }

        if (data.ContainsKey("AgentMissions") && !string.IsNullOrEmpty(data["AgentMissions"].Value))
        {
            playerMissions = SerializeJSON.Parse<PlayerMissions>(data["AgentMissions"].Value);
        }
        else
        {
            playerMissions = new PlayerMissions();
        }

        if (data.ContainsKey("AgentCaseFiles") && !string.IsNullOrEmpty(data["AgentCaseFiles"].Value))
        {
            playerCaseFiles = SerializeJSON.Parse<PlayerCaseFiles>(data["AgentCaseFiles"].Value);
        }
        else
        {
            playerCaseFiles = new PlayerCaseFiles();
        }

        // These run only after all four objects are filled. SelectTheme reads
        // playerSettings.theme, so it must come after settings were parsed or defaulted.
        settings.InitSettings();
        TurbineC2Registry.GetInstance().InitRegistry();
        OS.GetInstance().Access(0.8f);
        ARController.GetInstance().hivemindView.Init();
        GameController.GetInstance().SelectTheme(playerSettings.theme, false);
        OS.GetInstance().RefreshNav();
        CameraController.GetInstance().SwitchCamera();
        MissionCenter.GetInstance().LoadMissionCenter();
    }
    /// <summary>
    /// Replaces playerData with a new object and stamps the current game version. It then seeds the
    /// dictionary with one target entry and four switch entries. It is used both for a first-time
    /// player and by ResetPlayerData.
    /// </summary>
    private void SetDefaultData() {
        playerData = new PlayerData();
        playerData.version = GameController.GetInstance().version;

        playerData.dictionary.targets = new List<string>(new string[] { "newsstreamlive.ca" });

        playerData.dictionary.switches = new List<string>(new string[] { "google.com", "bing.com", "yahoo.com", "tbw.com" });
    }

    public void OnError(string e) {
        UnityEngine.Debug.LogError(e);
    }
    /// <summary>
    /// Does nothing until OnDataComplete has set isReady. The keys match the ones OnDataComplete
    /// reads, so a save and load round-trips. Settings are also written locally, so LoadSettings
    /// can read them on the next launch without PlayFab.
    /// </summary>
    public void Save() {
        if (isReady) {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("AgentSettings", SerializeJSON.Serialize(playerSettings));
            data.Add("AgentData", SerializeJSON.Serialize(playerData));
            data.Add("AgentMissions", SerializeJSON.Serialize(playerMissions));
            data.Add("AgentCaseFiles", SerializeJSON.Serialize(playerCaseFiles));
            PlayFabController.GetInstance().SavePlayerData(data);
            File.WriteAllText(filePath, SerializeJSON.Serialize(playerSettings));
        }
    }
    /// <summary>
    /// Clears missions and case files and reseeds playerData, but leaves playerSettings untouched.
    /// The reset is saved at once, subject to isReady.
    /// </summary>
    public void ResetPlayerData() {
        playerMissions = new PlayerMissions();
        playerCaseFiles = new PlayerCaseFiles();

        SetDefaultData();
        Save();
    }

    /// <summary>
    /// Removes the newest entry of each list. This works because the Set methods only ever append,
    /// so list order is the order the entries were added.
    /// </summary>
    public void ResetLastMission() {
        if (playerMissions.startedMissions.Count > 0) {
            playerMissions.startedMissions.RemoveAt(playerMissions.startedMissions.Count - 1);
        }
        if (playerMissions.completedMissions.Count > 0) {
            playerMissions.completedMissions.RemoveAt(playerMissions.completedMissions.Count - 1);
            Save();
        }
    }

    /// <summary>
    /// List.Remove drops only the first match. That is enough because SetStartedMission and
    /// SetCompletedMission never add duplicates.
    /// </summary>
    public void ResetMission(string id) {
        UnityEngine.Debug.Log(id);
        playerMissions.startedMissions.Remove(id);
        playerMissions.completedMissions.Remove(id);
        Save(); 
    }

    /// <summary>
    /// Removes every completed objective whose string contains id as a substring. For example, id
    /// "m1" removes both "m1_a" and "m10_b". The index only advances when nothing was removed,
    /// because RemoveAt shifts the next item into slot i and it must still be checked.
    /// </summary>
    public void RemoveObjectives(string id) {
        int i = 0;
        while (i < playerMissions.completedObjectives.Count) {
            if (playerMissions.completedObjectives[i].Contains(id))
            {
                playerMissions.completedObjectives.RemoveAt(i);
            }
            else
            {
                i++;
            }
        }
        Save();
    }

    /// <summary>
    /// Plain ordinal, case-sensitive substring test.
    /// </summary>
    public bool ContainsId(string s, string id) {
        return s.Contains(id);
    }

    public void SetActiveMission(string id) {
        playerMissions.activeMission = id;
    }
    public string GetActiveMission() {
        return playerMissions.activeMission;
    }

    /// <summary>
    /// Each Set method below checks first, so every list holds at most one copy of a value.
    /// </summary>
    public void SetCompletedMission(string id) {
        if (!IsCompletedMission(id))
            playerMissions.completedMissions.Add(id);
    }
    public bool IsCompletedMission(string id) {
        return playerMissions.completedMissions.Contains(id);
    }

    public void SetCompletedObjective(string id) {
        if (!IsCompletedObjective(id))
            playerMissions.completedObjectives.Add(id);
    }

    public bool IsCompletedObjective(string id) {
        return playerMissions.completedObjectives.Contains(id);
    }

    public void SetPendingObjective(string id) {
        if (!IsPendingObjective(id))
            playerMissions.pendingObjectives.Add(id);
    }
    /// <summary>
    /// A no-op when the id is absent.
    /// </summary>
    public void RemovePendingObjective(string id)
    {
        if (IsPendingObjective(id))
            playerMissions.pendingObjectives.Remove(id);
    }

    public bool IsPendingObjective(string id) {
        return playerMissions.pendingObjectives.Contains(id);
    }

    public void SetStartedMission(string id) {
        if (!IsStartedMission(id))
            playerMissions.startedMissions.Add(id);
    }

    public bool IsStartedMission(string id) {
        return playerMissions.startedMissions.Contains(id);
    }

    /// <summary>
    /// Network ids are stored once. RemoveNetwork uses RemoveAll, which deletes every copy.
    /// </summary>
    public void SetNetwork(int i) {
        if (!playerData.networks.Contains(i))
            playerData.networks.Add(i);
    }
    public void RemoveNetwork(int i)
    {
        playerData.networks.RemoveAll(item => item == i);
    }

    public bool HasNetwork(int i) {
        return playerData.networks.Contains(i);
    }

    public void SetCompletedTutorial(int i) {
        if (!playerData.completedTutorials.Contains(i))
            playerData.completedTutorials.Add(i);
    }
    public bool IsCompletedTutorial(int i) {
        return playerData.completedTutorials.Contains(i);
    }

    public void SetTheme(int t) {
        playerSettings.theme = t;
    }
    public int GetTheme() {
        return playerSettings.theme;
    }

    /// <summary>
    /// Works like autocomplete. It returns the most recently added target that starts with s,
    /// followed by a trailing space, or s itself when none matches. For example, with targets
    /// ["a.com", "ab.com"] and s "a", the search runs newest first and returns "ab.com ". An empty
    /// s matches every entry.
    /// </summary>
    public string FindDictionaryTarget(string s) {
        List<string> l = FindStrings(s, playerData.dictionary.targets);
        if (l.Count > 0) {
            return l[0] + " ";
        }
        return s;
    }
    /// <summary>
    /// Returns all targets starting with s, newest first.
    /// </summary>
    public List<string> FindDictionaryTargetMatch(string s) {
        List<string> l = FindStrings(s, playerData.dictionary.targets);
        return l;
    }

    /// <summary>
    /// Only acts when s is a stored target. It takes the last two dot-separated parts of s, so
    /// "mail.site.com" gives "site.com". It then moves every target ending with that string to the
    /// end of the list, keeping their relative order, which makes them the first hits for
    /// FindStrings. s needs at least one dot, otherwise parts.Length - 2 is -1 and the indexer
    /// throws.
    /// </summary>
    public void ReshuffleDictionaryTarget(string s) {
        if (playerData.dictionary.targets.Contains(s)) {
            string[] parts = s.Split('.');
            string d = parts[parts.Length - 2] + "." + parts[parts.Length - 1];
            List<string> shuffle = new List<string>();

            foreach (string p in playerData.dictionary.targets) {
                if (p.EndsWith(d)) {
                    shuffle.Add(p);
                }
            }
            // Moving happens in a second loop over a separate list, because changing targets
            // inside the first foreach would throw InvalidOperationException.
            foreach (string r in shuffle) {
                playerData.dictionary.targets.Remove(r);
                playerData.dictionary.targets.Add(r);
            }
        }
    }

    /// <summary>
    /// Same lookup as FindDictionaryTarget, applied to the switches list.
    /// </summary>
    public string FindDictionarySwitch(string s) {
        List<string> l = FindStrings(s, playerData.dictionary.switches);
        if (l.Count > 0) {
            return l[0]+" ";
        }
        return s;
    }

    public List<string> FindDictionarySwitchMatch(string s) {
        List<string> l = FindStrings(s, playerData.dictionary.switches);
        return l;
    }
    /// <summary>
    /// Reverses a copy so the stored list keeps its order. Matches therefore come back newest
    /// first, and an entry moved to the end by ReshuffleDictionaryTarget comes first.
    /// </summary>
    private List<string> FindStrings(string s, List<string> l) {
        List<string> m = new List<string>();
        List<string> reversed = new List<string>(l);
        reversed.Reverse();
        foreach (string r in reversed) {
            if (r.StartsWith(s)) {
                m.Add(r);
            }
        }

        return m;
    }

    /// <summary>
    /// Entries are lowercased before they are stored. HasDictionaryTarget compares exactly, so it
    /// only finds them when given the lowercase form.
    /// </summary>
    public void AddDictionaryTarget(string s) {
        AddString(s, playerData.dictionary.targets);
    }
    /// <summary>
    /// Removes every target that contains s as a substring, not just the exact entry.
    /// </summary>
    public void RemoveDictionaryTarget(string s) {
        playerData.dictionary.targets.RemoveAll(item => item.Contains(s));
    }

    public bool HasDictionaryTarget(string s) {
        return playerData.dictionary.targets.Contains(s);
    }

    public void AddDictionaryWMI(string s)
    {
        AddString(s, playerData.dictionary.wmi);
    }
    /// <summary>
    /// Like the target version, this removes every WMI entry that contains s.
    /// </summary>
    public void RemoveDictionaryWMI(string s)
    {
        playerData.dictionary.wmi.RemoveAll(item => item.Contains(s));
    }

    public bool HasDictionaryWMI(string s)
    {
        return playerData.dictionary.wmi.Contains(s);
    }

    public void AddDictionarySwitch(string s) {
        AddString(s, playerData.dictionary.switches);
    }
    /// <summary>
    /// Lowercases with the current culture before the duplicate check, so "Site.COM" and "site.com"
    /// end up as one entry.
    /// </summary>
    private void AddString(string s, List<string>l) {
        s = s.ToLower();
        if (!l.Contains(s)) {
            l.Add(s);
        }
    }

    /// <summary>
    /// The hvmScanned, hvmExt and hvmHacked sets below follow the same pattern: add if absent,
    /// RemoveAll on remove, Contains on query.
    /// </summary>
    public void SetHVMScanned(int i) {
        if (!playerData.hvmScanned.Contains(i))
            playerData.hvmScanned.Add(i);
    }
    public void RemoveHVMScanned(int i) {
        playerData.hvmScanned.RemoveAll(item => item == i);
    }
    public bool IsHVMScanned(int i) {
        return playerData.hvmScanned.Contains(i);
    }

    public void SetHVMExt(int i) {
        if (!playerData.hvmExt.Contains(i))
            playerData.hvmExt.Add(i);
    }
    public void RemoveHVMExt(int i) {
        playerData.hvmExt.RemoveAll(item => item == i);
    }
    public bool IsHVMExt(int i) {
        return playerData.hvmExt.Contains(i);
    }

    public void SetHVMHacked(int i) {
        if (!playerData.hvmHacked.Contains(i))
            playerData.hvmHacked.Add(i);
    }
    public void RemoveHVMHacked(int i) {
        playerData.hvmHacked.RemoveAll(item => item == i);
    }
    public bool IsHVMHacked(int i) {
        return playerData.hvmHacked.Contains(i);
    }

    /// <summary>
    /// Adding checks for an exact duplicate, but RemoveFingerprint deletes every entry that
    /// contains f as a substring.
    /// </summary>
    public void AddFingerprint(string f) {
        if (!playerData.fingerprint.Contains(f))
            playerData.fingerprint.Add(f);
    }
    public void RemoveFingerprint(string f) {
        playerData.fingerprint.RemoveAll(item => item.Contains(f));
    }
    public bool IsFingerprint(string f) {
        return playerData.fingerprint.Contains(f);
    }  

    /// <summary>
    /// Known apps and views can only be added here, never removed.
    /// </summary>
    public void AddKnownApp(int i) {
        if (!playerData.knownApps.Contains(i))
            playerData.knownApps.Add(i);
    }
    public bool IsKnownApp(int i) {
        return playerData.knownApps.Contains(i);
    }

    public void AddKnownView(int i) {
        if (!playerData.knownViews.Contains(i))
            playerData.knownViews.Add(i);
    }
    public bool IsKnownView(int i) {
        return playerData.knownViews.Contains(i);
    }

    /// <summary>
    /// Linear search by address. On a miss it creates a record for h and appends it to hvmProgress,
    /// so it never returns null and even a plain lookup adds an entry. The other Hivemind methods
    /// rely on this to create records as needed.
    /// </summary>
    public HivemindProgress GetHivemindProgress(string h) {
        foreach (HivemindProgress p in playerData.hvmProgress) {
            if (p.address == h) {
                return p;
            }
        }
        HivemindProgress progress = new HivemindProgress();
        progress.address = h;
        playerData.hvmProgress.Add(progress);
        return progress;
    }

    /// <summary>
    /// Puts p at the position of h's record, creating that record first if needed. The address
    /// inside p is not compared with h.
    /// </summary>
    public void SetHivemindProgress(string h, HivemindProgress p) {
        HivemindProgress progress = GetHivemindProgress(h);
        if (progress != null && p != null)
        {
            int index = playerData.hvmProgress.IndexOf(progress);
            playerData.hvmProgress[index] = p;
        }
    }

    /// <summary>
    /// Password and signature are written onto the record GetHivemindProgress returns, creating it
    /// for h if needed.
    /// </summary>
    public void SetHivemindPassword(string h, string p) {
        HivemindProgress progress = GetHivemindProgress(h);
        if (progress != null) {
            progress.password = p;
        }
    }

    public void SetHivemindSignature(string h, string s)
    {
        HivemindProgress progress = GetHivemindProgress(h);
        if (progress != null) {
            progress.signature = s;
        }
    }

    /// <summary>
    /// Webcam and registry entries are stored at most once per address record.
    /// </summary>
    public void AddHackedWebcam(string h, string w) {
        HivemindProgress progress = GetHivemindProgress(h);
        if (!progress.hackedWebcams.Contains(w)) {
            progress.hackedWebcams.Add(w);
        }
    }

    public void AddHackedRegistry(string h, string r) {
        HivemindProgress progress = GetHivemindProgress(h);
        if (!progress.hackedRegistries.Contains(r)) {
            progress.hackedRegistries.Add(r);
        }
    }

    /// <summary>
    /// Finds the first record whose address equals h and removes it. If none matches, nothing
    /// happens.
    /// </summary>
    public void RemoveHivemindProgress(string h) {
        int i = 0;
        int index = -1;
        foreach (HivemindProgress p in playerData.hvmProgress) {
            if (p.address == h) {
                index = i;
                break;
            }
            i++;
        }
        if (index > -1) {
            playerData.hvmProgress.RemoveAt(index);
        }
    }

    /// <summary>
    /// Decrypted node names are stored once and never removed here.
    /// </summary>
    public void AddDecryptedNode(string n) {
        if (!playerData.decryptedNodes.Contains(n))
            playerData.decryptedNodes.Add(n);
    }
    public bool IsDecryptedNode(string n) {
        return playerData.decryptedNodes.Contains(n);
    }
    /// <summary>
    /// These layout flags live in playerSettings, so Save writes them to both PlayFab and the local
    /// file.
    /// </summary>
    public void SetCollapsedNav(bool b) {
        playerSettings.collapsedNav = b;
    }
    public bool IsCollapsedNav() {
        return playerSettings.collapsedNav;
    }

    public void SetCollapsedViewport(bool b) {
        playerSettings.collapsedViewport = b;
    }
    public bool IsCollapsedViewport() {
        return playerSettings.collapsedViewport;
    }

    public bool IsAppUnlocked(int id) {
        return playerData.unlockedApps.Contains(id);
    }
    /// <summary>
    /// Unlocked app and view ids are stored at most once.
    /// </summary>
    public void SetAppUnlock(int id) {
        if (!playerData.unlockedApps.Contains(id))
            playerData.unlockedApps.Add(id);
    }
    public bool IsViewUnlocked(int id) {
        return playerData.unlockedViews.Contains(id);
    }
    public void SetViewUnlock(int id) {
        if (!playerData.unlockedViews.Contains(id))
            playerData.unlockedViews.Add(id);
    }

    /// <summary>
    /// Contains compares by reference, because XKeyscoreEntityData defines no Equals. A separate
    /// object with the same id is therefore appended as a new entry.
    /// </summary>
    public void AddKeyscoreEntity(XKeyscoreEntityData data) {
        if (!playerData.xKeyscoreEntity.Contains(data)){
            playerData.xKeyscoreEntity.Add(data);
        }
        else
        {
            playerData.xKeyscoreEntity[data.id] = data;
            UnityEngine.Debug.Log("Already there");
        }
    }

    /// <summary>
    /// The same reference comparison applies here, so a new object with an existing item_id is
    /// appended.
    /// </summary>
    public void AddKeyscoreEntity(XKeyscoreEntityPlayfab data)
    {
        if (!playerData.xKeyscoreEntityPlayfab.Contains(data))
        {
            playerData.xKeyscoreEntityPlayfab.Add(data);
        }
        else
        {
            foreach(XKeyscoreEntityPlayfab xpf in playerData.xKeyscoreEntityPlayfab) {
                if (xpf.item_id == data.item_id)
                {
                    data = xpf;
                }
                UnityEngine.Debug.Log("Already there");
            }
            
        }
    }

    public XKeyscoreEntityData GetXKeyscoreEntity(XKeyscoreEntityData data) {
        foreach (XKeyscoreEntityData d in playerData.xKeyscoreEntity) {
            if (d.id == data.id) {
                return d;
            }
        }
        XKeyscoreEntityData n = new XKeyscoreEntityData();
        n.id = data.id;
        if (!playerData.xKeyscoreEntity.Contains(data)){
            playerData.xKeyscoreEntity.Add(data);
        }
        else
        {
            playerData.xKeyscoreEntity[data.id] = data;
        }

        return n;
    }

    /// <summary>
    /// Contains compares by reference. On first add, the title and server name are also appended to
    /// scpSavedFolderTitle and scpSavedFolderServer, which are filled in step with
    /// SCPSavedFoldersPlayFab here.
    /// </summary>
    public void AddSavedFolder(SCPSavedFolders data)
    {
        if (!playerData.SCPSavedFoldersPlayFab.Contains(data))
        {
            playerData.SCPSavedFoldersPlayFab.Add(data);
            playerData.scpSavedFolderTitle.Add(data.title);
            playerData.scpSavedFolderServer.Add(data.serverName);
        }
        else
        {
            foreach (SCPSavedFolders csr in playerData.SCPSavedFoldersPlayFab)
            {
                    if (data.serverName == csr.serverName && data.title == csr.title)
                    {
                        csr.type = data.type;
                       
                    }

            }
        }
    }
     public void RemoveSavedFolder()
    {
        playerData.SCPSavedFoldersPlayFab.Clear();
        playerData.scpSavedFolderTitle.Clear();

    }
    /// <summary>
    /// Each theater name is recorded once, in playerMissions.
    /// </summary>
    public void SetTheaterIntro(string theater) {
        if (!playerMissions.theaterIntro.Contains(theater))
            playerMissions.theaterIntro.Add(theater);
    }
    public bool IsTheaterIntro(string theater) {
        return playerMissions.theaterIntro.Contains(theater);
    }

    /// <summary>
    /// Stored in playerMissions. Until it is set, the field defaults 485 and (0, 90, -50) apply.
    /// </summary>
    public void SetEarthPosition(float offset, Vector3 angles) {
        playerMissions.earthOffset = offset;
        playerMissions.earthAngles = angles;
    }

    public float GetEarthOffset() {
        return playerMissions.earthOffset;
    }
    public Vector3 GetEarthAngles() {
        return playerMissions.earthAngles;
    }

    /// <summary>
    /// Agency names are unlocked once each and never removed here.
    /// </summary>
    public void UnlockAgency(string a) {
        if (!IsAgencyUnlocked(a)) {
            playerData.unlockedAgencies.Add(a);
        }
    }
    public bool IsAgencyUnlocked(string a) {
        return playerData.unlockedAgencies.Contains(a);
    }

    /// <summary>
    /// GetCaseFile creates the case file if it is missing. A credential whose uid is already
    /// present is not added again. Instead, both the stored and the incoming object get isNew set
    /// to false, so a repeated add marks it as seen.
    /// </summary>
    public void AddCaseFileCredentials(string caseId, PlayerCaseFileCredentials credentials) {
        PlayerCaseFile file = GetCaseFile(caseId);
        foreach (PlayerCaseFileCredentials pcfc in file.credentials) {
            if (pcfc.uid == credentials.uid) {
                credentials.isNew = false;
                pcfc.isNew = false;
                return;
            }
        }
        file.credentials.Add(credentials);
    }
    /// <summary>
    /// Same uid rule as credentials: a repeated document is not added and both copies are marked as
    /// no longer new.
    /// </summary>
    public void AddCaseFileDocument(string caseId, PlayerCaseFileDocument document) {
        PlayerCaseFile file = GetCaseFile(caseId);
        foreach (PlayerCaseFileDocument pcfc in file.documents)
        {
            if (pcfc.uid == document.uid)
            {
                document.isNew = false;
                pcfc.isNew = false;
                return;
            }
        }
        file.documents.Add(document);
    }
    /// <summary>
    /// Resources are deduplicated by value, and isNew is left unchanged.
    /// </summary>
    public void AddCaseFileResource(string caseId, PlayerCaseFileResource resource) {
        PlayerCaseFile file = GetCaseFile(caseId);
        foreach (PlayerCaseFileResource r in file.resources) {
            if (r.value == resource.value) {
                return;
            }
        }
        file.resources.Add(resource);
    }
    
    /// <summary>
    /// Removes the first resource with a matching value and returns at once, so the foreach never
    /// continues over the changed list.
    /// </summary>
    public void RemoveCaseFileResource(string caseId, PlayerCaseFileResource resource)
    {
        PlayerCaseFile file = GetCaseFile(caseId);
        foreach (PlayerCaseFileResource r in file.resources)
        {
            if (r.value == resource.value)
            {
                file.resources.Remove(r);
                return;
            }
        }
        Save();
    }

    /// <summary>
    /// Linear search by caseId. On a miss it creates and appends an empty case file, so it never
    /// returns null. playerCaseFiles must already exist, which OnDataComplete and ResetPlayerData
    /// ensure.
    /// </summary>
    public PlayerCaseFile GetCaseFile(string caseId) {
        foreach (PlayerCaseFile file in playerCaseFiles.caseFiles) {
            if (file.caseId == caseId) {
                return file;
            }
        }
        PlayerCaseFile newFile = new PlayerCaseFile();
        newFile.caseId = caseId;
        playerCaseFiles.caseFiles.Add(newFile);
        return newFile;
    }

    /// <summary>
    /// A null argument is ignored and keeps the stored value. The title icon URL and title setters
    /// below follow the same rule.
    /// </summary>
    public void SetTitleID(string title) {
        if (title != null)
        {
            if (title != playerData.titleID)
            {
                playerData.titleID = title;
            }
        }
    }
    public string GetTitleID() {
        return playerData.titleID;
    }

    public void SetTitleIconURL(string iconURL) {
        if (iconURL != null)
        {
            if (iconURL != playerData.titleIconURL)
            {
                playerData.titleIconURL= iconURL;
            }
        }
    }
    public string GetTitleIconUrl() {
        return playerData.titleIconURL;
    }
    public void SetTitle(string titleText) {
        
            if (titleText != null)
            {
                if (titleText != playerData.title)
                {
                    playerData.title = titleText;
                }
            }
        
      }
    public string GetTitle() {
        return playerData.title;
    }
    /// <summary>
    /// Merges the saved ids through SetCompletedMission, so ids already present are skipped, then
    /// saves once.
    /// </summary>
    public void RegainCompletedMission(List<string> savedMission)
    {
        foreach (string savedmission in savedMission)
        {
            SetCompletedMission(savedmission);
        }
        Save();
    }
    /// <summary>
    /// Same merge for objectives: duplicates are skipped and a single Save follows.
    /// </summary>
    public void RegainCompletedObjectives(List<string> savedObjectives)
    {
        foreach (string element in savedObjectives)
        {
            SetCompletedObjective(element);
        }
        Save();
    }

}

/// <summary>
/// Stored as JSON under the AgentData key. Most fields are id or name sets that the controller
/// keeps free of duplicates.
/// </summary>
[Serializable]
public class PlayerData
{
    public string title;
    public string titleID;
    public string titleIconURL;
    /// <summary>
    /// Overwritten by SetDefaultData and OnDataComplete with the running game's version.
    /// </summary>
    public string version = "0.9";
    public List<int> networks = new List<int>();
    public List<int> completedTutorials = new List<int>();
    public List<int> hvmScanned = new List<int>();
    public List<int> hvmExt = new List<int>();
    public List<int> hvmHacked = new List<int>();
    public PlayerDictionary dictionary = new PlayerDictionary();
    public List<string> fingerprint = new List<string>();
    public List<HivemindProgress> hvmProgress = new List<HivemindProgress>();
    public List<string> decryptedNodes = new List<string>();
    public List<int> blueprintsAdded = new List<int>();
    public List<int> unlockedApps = new List<int>();
    public List<int> knownApps = new List<int>();
    public List<int> unlockedViews = new List<int>();
    public List<int> knownViews = new List<int>();
    
    public List<XKeyscoreEntityData> xKeyscoreEntity = new List<XKeyscoreEntityData>();
    public List<XKeyscoreEntityPlayfab> xKeyscoreEntityPlayfab = new List<XKeyscoreEntityPlayfab>();
    public List<string> unlockedAgencies = new List<string>();
    /// <summary>
    /// Filled together by AddSavedFolder: each new folder also appends its title and server name to
    /// the two string lists below.
    /// </summary>
    public List<SCPSavedFolders> SCPSavedFoldersPlayFab = new List<SCPSavedFolders>();
    public List<string> scpSavedFolderTitle = new List<string>();
    public List<string> scpSavedFolderServer = new List<string>();
}

/// <summary>
/// Stored as JSON under the AgentMissions key. The mission and objective lists keep insertion
/// order, which ResetLastMission depends on.
/// </summary>
[Serializable]
public class PlayerMissions
{
    public string activeMission;
    public float earthOffset = 485f;
    public Vector3 earthAngles = new Vector3(0f, 90f, -50f);
    public List<string> theaterIntro = new List<string>();
    public List<string> completedMissions = new List<string>();
    public List<string> completedObjectives = new List<string>();
    public List<string> pendingObjectives = new List<string>();
    public List<string> startedMissions = new List<string>();
}

/// <summary>
/// Stored as JSON both under the AgentSettings key and in the local settings file. The defaults
/// here apply whenever LoadSettings finds no usable file.
/// </summary>
[Serializable]
public class PlayerSettings
{
    public float VoiceVolume;
    public float MasterVolume;
    

    public int theme = 1;
    public string locale = "en";
    public float SoundFxVolume = -10;
    public float MusicVolume = -10;
    public float brightness = 0.5f;
    public int terminalFontSize = 24;
    public bool particles = true;
    public bool collapsedNav = false;
    public bool collapsedViewport = false;
}

/// <summary>
/// Entries added through AddString are lowercased. List order matters because lookups return the
/// newest entries first.
/// </summary>
[Serializable]
public class PlayerDictionary
{
    public List<string> targets = new List<string>();
    public List<string> switches = new List<string>();
    public List<string> wmi = new List<string>();
}

/// <summary>
/// One record per address, created on demand by GetHivemindProgress.
/// </summary>
[Serializable]
public class HivemindProgress
{
    public string address;
    public string picture;
    public string firstname;
    public string lastname;
    public int age;
    public string signature;
    public string username;
    public string mac;
    public string vendor;
    public string password;
    public List<string>pattern = new List<string>();
    public List<string> hackedWebcams = new List<string>();
    public List<string> hackedRegistries = new List<string>();
}
[Serializable]
public class XKeyscoreEntityData
{
    public int id;
    public List<int>infos;
}
/// <summary>
/// AddSavedFolder matches an entry by serverName plus title when it updates type.
/// </summary>
[Serializable]
public class SCPSavedFolders
{
    public string serverName;
    public string path;
    public string title;
    public string right;
    public string owner;
    public string state;
    public string type;
    public bool isUnlocked;
    public bool isDeleted;
    public bool isDownloaded;
    public bool isUploaded;
    public List<int> infos;

    
}

[Serializable]
public class XKeyscoreEntityPlayfab
{
    public string item_id;
}
