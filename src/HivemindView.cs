using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJSON;

/*
	Domain: ARController
	Purpose: HivemindView handles the most complex AR view, layered with triangulation, replication, and multiple interactions.
*/
public class HivemindView : ARView {

	[Header("Hivemind View Config")]
	public TextAsset apiData;
	public bool scanning;
	public bool signalLocked;
	public bool playerWarned;

	[Header("Hivemind View Components")]
	public Text layerStats;
	public Glitch leftGlow;
	public Glitch rightGlow;
	public Glitch leftRuler;
	public Glitch rightRuler;
	public GlobeNav globeNav;
	public HivemindGlobe globeLayer;
	public HivemindZoneInfo zoneInfo;
	public LineDrawer lineDrawer;
	public MouseTracker mouseTracker;
	public RectTransform anchor;
	public HivemindNode analysingNode;
	public CanvasGroup scanner;
	public HivemindSignalScanner signalScanner;
	public MiniLaunchpad externalGraph;
	public MiniLaunchpad internalGraph;
	public ExternalMapping externalApp;
	public ExternalMapping externalMap;
	public DroneFeed internalApp;
	public DroneFeed internalMap;
	public HoverLabel zoneHover;
	public Text currentZoneIndex;
	public List<ExternalNetworkBlueprint> externalBlueprints;
	public List<HivemindLayer> layers;
	public AudioSource audioSrc;
	public EncryptionGate encryptionGate;
	public MessageBox warningBox;
	public Image hivemindIconRef;
	private static HivemindView instance;
	private HivemindLayer activeLayer;
	private JSONNode hvmData;
	private bool isHover;

	public static HivemindView GetInstance(){
		return instance;
	}

	void Awake () {
		globeLayer.Generate();
	}

	public override void Start () {
        instance = this;
		base.Start();
	}

	// Run hivemind view methods upon rendering
	public override void Update () {

		if(isVisible){

			// Until the warning is dismissed, interaction is forced off every frame, overriding
			// anything else that turns it back on.
			if(!playerWarned){
				ARController.GetInstance().isInteractable = false;
			}

			// Exit zone if escape pressed
			if(globeLayer.activeZone != null){

				// Escape only resets while a zone is open. The base view update runs only when no
				// zone is open.
				if (Input.GetKeyUp (KeyCode.Escape)) {
					ResetGlobe();
				}

			}else{
				base.Update();
			}
			
			// Draw lines for triangulation mode
			if(scanning && globeLayer.activeZone != null && globeLayer.activeZone.status == 0 && isHover){

				Vector2 scanPosition = Input.mousePosition;
				// Moves the origin from the bottom-left corner to the screen centre, then scales.
				// On a 1920x1080 screen the mouse at (960, 540) becomes (0, 0) before scaling.
				scanPosition.x -= Screen.width / 2f;
				scanPosition.y -= Screen.height / 2f;
				scanPosition *= GameController.GetInstance().scaleFactor;

				scanPosition = mouseTracker.SetPosition( scanPosition );
				mouseTracker.Show();
				
				Vector2 scanCenter = lineDrawer.NormalizePosition( globeLayer.activeZone.icon.position );
				lineDrawer.DrawLine("scan-line", scanPosition, scanCenter);
				lineDrawer.DrawLine("anchor-line", scanPosition, anchor.anchoredPosition, "a");
				lineDrawer.DrawLine("anchor-scan-line", scanCenter, anchor.anchoredPosition, "ab");
				Ray scanRay = CameraController.GetInstance().mainCamera.ScreenPointToRay(Input.mousePosition);

				// Find node to ping
				if(!mouseTracker.isLocked){

					RaycastHit hit;
					// A 0.1 radius sphere cast makes the small node triangles easier to hit than a
					// thin ray would.
					if (Physics.SphereCast (scanRay, 0.1f, out hit)) {

						// The node component is looked up on the parent of the collider that was
						// hit.
						HivemindNode n = hit.collider.transform.parent.GetComponent<HivemindNode>();

						// If there is a node, draw line towards it
						if(n != null && n.isNodeActive){

							Vector2 triPos = lineDrawer.NormalizePosition( hit.collider.transform.position );

							lineDrawer.DrawLine("near-line", scanPosition, triPos, "a");

							// Change analysing node
							if(analysingNode != n){
								analysingNode = n;
								
								mouseTracker.StartAnalyse();
							}
							
						}else{

							lineDrawer.RemoveLine("near-line");

							analysingNode = null;
							mouseTracker.StopAnalyse();
						}

					}else{

						lineDrawer.RemoveLine("near-line");

						analysingNode = null;
						mouseTracker.StopAnalyse();

					}

				}else{

					// While the tracker is locked no new raycast is made, and the line keeps
					// pointing at the node that was being analysed.
					if(analysingNode != null){

						Vector2 analyseCenter = lineDrawer.NormalizePosition( analysingNode.triangle.transform.position );
						lineDrawer.DrawLine ("near-line", scanPosition, analyseCenter, "a");

					}

				}

			}else{
				lineDrawer.ClearLines();
				mouseTracker.Hide();
			}

		}

	}

	// Initialise hivemind matrix
	public void Init(){
		
		Dictionary<string, string> data = new Dictionary<string, string>();
		APIController.GetInstance().Request("/export/hivemind", data, BuildHivemindNetwork);

	}

	// Build hivemind zones
	public void BuildHivemindNetwork(JSONNode data){

		hvmData = data;

		// Assign hivemind data to layers
		int n = 0;
		// Layers are matched to the layers list by position, so the list must hold at least as
		// many entries as the server returns.
		foreach(JSONNode layer in data["data"]["hivemind"]["layers"].AsArray){

			layers[n].SetTitle( layer["title"].Value );
			layers[n].SetStatus( layer["status"].Value );
			layers[n].nodes = layer["nodes"];

			// Lock or unlock layer
			if( layer["locked"].AsBool ){
				layers[n].Lock();
			}else{
				layers[n].Unlock();
			}

			// Activate encryption on hostile layers
			if( layer["status"].Value == "hostile" ){
				layers[n].ActivateEncryption();
			}else{
				layers[n].DeactivateEncryption();
			}

			// If first layer, load it
			if(n == 0){
				// Only the first layer is loaded when the network is built. The others wait for
				// LoadLayer.
				LoadLayer( layers[n] );
			}

			n++;
		}

	}

	// Loads specific layer
	public void LoadLayer( HivemindLayer l ){

		// ResetGlobe still sees the previous activeLayer here. The gate fade at the end then sets
		// the gate for the new layer.
		ResetGlobe();

		activeLayer = l;

		// Refresh zones
		globeLayer.RenderZones( l.nodes, l.isEncrypted );

		// Refresh layer progress
		DisplayLayerProgress(l);

		// De-activate other layers
		foreach(HivemindLayer disable in layers){
			if(disable != l){
				disable.Deactivate();
			}
		}

		// Activate this layer
		l.Activate();

		if(l.isEncrypted){
			encryptionGate.FadeIn();
		}else{
			encryptionGate.FadeOut();
		}

	}

	// Shows a display for amount of nodes hack
	public void DisplayLayerProgress( HivemindLayer l ){

		// Counts the layer's nodes the player has hacked. For example, 2 hacked out of 5 nodes
		// shows "2/5".
		int n = 0;
		foreach(JSONNode hvm in l.nodes.AsArray){
			if(PlayerController.GetInstance().IsHVMHacked( hvm["id"].AsInt )){
				n++;
			}
		}

		layerStats.text = n.ToString() + "/" + l.nodes.AsArray.Count.ToString();

	}

	// Locks triangulated signal
	public void LockSignal(){
		signalLocked = true;
		signalScanner.SetState("ready");
		audioSrc.Play();
	}

	// Handles mouse over view
	public void OnMouseOver(){
		isHover = true;
	}

	// Handles mouse leaving view
	public void OnMouseLeave(){
		// While the tracker is locked, leaving the view keeps isHover set, so the triangulation
		// lines survive a pointer drifting off.
		if(!mouseTracker.isLocked){
			isHover = false;
		}
	}

	// Open hivemind view
	public override void Open(){
		
		FadeIn();

		// Rebuild glows
		leftGlow.Show(0.5f);
		rightGlow.Show(0.7f);
		leftRuler.Show(0.6f);
		rightRuler.Show(0.9f);

		// Reset globe nav
		if(globeLayer.activeZone == null || globeLayer.activeZone.status == 0 ){
			// The nav only returns when no zone is open or the open zone is still unknown.
			globeNav.FadeIn(1.2f);
		}

		// Animate globe in
		globeLayer.AnimIn(0.0f);

		OS.GetInstance().earth.Hide(0.6f);

		audioSrc.Play();

		if(!playerWarned){
			// The warning and the interaction block stay until CloseWarning sets playerWarned.
			warningBox.FadeIn();
			ARController.GetInstance().isInteractable = false;
		}

        OSAI.GetInstance().InitiateModule(8, 0f);

		base.Open();

	}

	// Close hivemind view
	public override void Close(bool audio = false){

		// Rebuild glows
		leftGlow.Hide(0.1f);
		rightGlow.Hide(0.2f);
		leftRuler.Hide(0.1f);
		rightRuler.Hide(0.0f);

		// Reset globe nav
		globeNav.FadeOut();

		FadeOut();

		globeLayer.AnimOut(0.6f);
		OS.GetInstance().earth.Show(0.0f);

		if(audio){
			audioSrc.Play();
		}

		// Closing always restores interaction. If the warning was never dismissed, Update blocks
		// it again the next time the view is visible.
		ARController.GetInstance().isInteractable = true;

		base.Close(audio);

	}

	public void CloseWarning(){
		warningBox.FadeOut();
		playerWarned = true;
		ARController.GetInstance().isInteractable = true;
	}

	// Handles theme refresh
	public void RefreshTheme(Theme t){

		layerStats.color = t.baseColor;

		leftRuler.GetComponent<RawImage>().color = t.baseColor;
		rightRuler.GetComponent<RawImage>().color = t.baseColor;

		globeLayer.gameObject.BroadcastMessage("RefreshTheme", t, SendMessageOptions.DontRequireReceiver);

	}

	// Activate zone upon zone pressed
	public void ActivateZone(HivemindZone zone){

		zoneInfo.SetData(zone);

		// If zone is unknown
		if(zone.status == 0){

			// Status 0 starts triangulation, status 1 shows the external graph, and status 2 or
			// above shows the internal graph.
			signalScanner.FadeIn();
			scanning = true;
			globeNav.FadeIn(0f);

		}else{

			zoneInfo.FadeIn();
			globeNav.FadeOut();

			if(zone.status == 1){
				externalGraph.FadeIn();
			}else{
				ShowInternalGraph();
			}

			SetHivemindMission(zone);
		}

		// Set index
		currentZoneIndex.text = "[ " + ( globeLayer.GetZoneIndex(zone) + 1 ) + "/" + globeLayer.GetTotalZones() + " ]";

	}

	// Sets hivemind as active case
	public void SetHivemindMission(HivemindZone zone){

		// Abort mission if in mission
		MissionCenter.GetInstance().AbortChapter();

		// Set client in hivemind
		PhotonController.GetInstance().SetClientInHivemind( zone );
		
		// Set hivemind case as active case file
		SetHivemindCaseFile(zone);
		CaseFileVignette.GetInstance().SetChapter(null);

		// Set mission vignette for hivemind
		MissionVignette.GetInstance().icon.sprite = hivemindIconRef.sprite;
		MissionVignette.GetInstance().activeProgress.FadeIn();
		MissionVignette.GetInstance().SetProgress(0f);
		
		MissionCenter.GetInstance().activeChapter = null;

		MissionObjectiveVignette.GetInstance().SetObjective(string.Empty, false);

		// Only the master client broadcasts the external mapping, so partners do not each send it.
		if(PhotonNetwork.player.IsMasterClient){
			PhotonController.GetInstance().ShareHivemindExternalMapping( zone.address, zone.id );
		}

	}

	// Sets hivemind case as active case file
	private void SetHivemindCaseFile(HivemindZone zone){

		PlayerCaseFile playerCase = PlayerController.GetInstance().GetCaseFile(zone.address);
		PhotonController.GetInstance().isInHivemind = true;
		CaseFile.GetInstance().SetCaseFile( playerCase );

		CaseFile.GetInstance().InitializeCommandCenterUI();

	}

	// On activate unknown zone
	public void UnlockZone(HivemindZone zone){

		// The address is saved as a target before the zone's status moves to found.
		PlayerController.GetInstance().AddDictionaryTarget( zone.address );
		PlayerController.GetInstance().Save();

		// Track scan
		Dictionary<string, string> data = new Dictionary<string, string>();
		data.Add("address", zone.address);
		data.Add("stat", "external-scan");
		APIController.GetInstance().Request("/track/hivemind", data);

		// Set as found
		zone.SetStatus(1);
		zoneInfo.SetData(zone);
		zoneInfo.FadeIn();

		// Show external interface
		externalGraph.FadeIn();
		globeNav.FadeOut();


		// A second save records the scanned flag separately from the target added above.
		PlayerController.GetInstance().SetHVMScanned( zone.id );
		PlayerController.GetInstance().Save();

		audioSrc.Play();

		// Set hivemind as mission
		SetHivemindMission(zone);

	}

	// Registers external hack as completed
	public void RegisterExternalHack(string url){

		foreach(HivemindZone zone in globeLayer.zones){

			// Matching is by substring of the url. The first zone whose address appears wins, and
			// the return stops the search.
			if(url.Contains(zone.address)){

				PlayerController.GetInstance().SetHVMExt( zone.id );
				PlayerController.GetInstance().Save();

				// Set zone as found
				zone.SetStatus(2);
				zoneInfo.SetData(zone);
				zoneInfo.FadeIn();

				// Trigger universal launchpad
				externalGraph.FadeOut();
				ShowInternalGraph();

				return;

			}

		}

	}

	// Registers internal hack as completed
	public void RegisterInternalHack(string url, string pwd){

		foreach(HivemindZone zone in globeLayer.zones){

			if(url.Contains(zone.address)){

				// Unlock node
				internalGraph.GetComponent<InternalConsole>().UnlockNode( pwd );
				// The password is stored before the zone is marked hacked, and both are saved
				// together.
				PlayerController.GetInstance().SetHivemindPassword( zone.address, pwd );
				
				PlayerController.GetInstance().SetHVMHacked( zone.id );
				PlayerController.GetInstance().Save();

				// Track scan
				Dictionary<string, string> data = new Dictionary<string, string>();
				data.Add("address", zone.address);
				data.Add("stat", "internal-intrusion");
				APIController.GetInstance().Request("/track/hivemind", data);

				// Set zone as found
				zone.SetStatus(3);
				zoneInfo.SetData(zone);
				zoneInfo.FadeIn();

				// Refreshes the hacked count, which now includes this zone.
				DisplayLayerProgress(activeLayer);

				return;

			}

		}

	}

	// Registers phone as hacked on internal view
	public void RegisterPhoneHack(string username, string mac, string vendor, JSONNode wifi){

		if(internalMap != null){

			foreach(JSONNode hvmWifi in wifi.AsArray){

				// Check if wifi corresponds
				if(internalMap.title.ToLower() == hvmWifi["name"].Value.ToLower()){

					internalMap.UnlockUsername(username);
					internalMap.UnlockPhone(mac, vendor);

					HivemindProgress p = PlayerController.GetInstance().GetHivemindProgress(internalMap.address);
					p.username = username;
					p.mac = mac;
					p.vendor = vendor;
					PlayerController.GetInstance().SetHivemindProgress(internalMap.address, p);
					PlayerController.GetInstance().Save();

					ARController.GetInstance().hivemindView.internalGraph.GetComponent<InternalConsole>().UnlockAircrack();

					// Only the first matching wifi entry is applied.
					return;

				}

			}

		}

	}

	// Resets globe to neutral state
	public void ResetGlobe(){

		foreach(HivemindZone zone in globeLayer.zones){
			// Every zone is reset before the open zone is torn down, so nodes left extruded or
			// hidden on other zones also return.
			zone.ResetZone();
		}

		// Remove open zone if exists
		DeactivateZone();

		// Hide blinking UI
		HivemindTriangulationQuit.GetInstance().FadeOut();

		// Activate decrypt interface
		if(activeLayer != null && activeLayer.isEncrypted){
			// ActivateZone hides the gate, so leaving a zone on an encrypted layer has to bring it
			// back.
			encryptionGate.FadeIn();
		}

	}

	// Desactivates current zone
	public void DeactivateZone(){
		
		zoneInfo.FadeOut();
		signalScanner.Exit();

		scanning = false;
		signalLocked = false;

		// Unlocking the tracker lets the next scan pick a new node.
		mouseTracker.isLocked = false;

		// Fade out launchpads
		externalGraph.FadeOut();
		internalGraph.FadeOut();

		internalGraph.GetComponent<InternalConsole>().UnloadProgress();

	}

	// Handles on zone hover
	public void OnZoneOver(HivemindZone z){
		zoneHover.SetLabel(z.address);
		zoneHover.FadeIn();
	}

	// Handles on zone out
	public void OnZoneLeave(){
		zoneHover.FadeOut();
	}

	// Show internal graph with progress
	public void ShowInternalGraph(){

		// Fade in graph
		internalGraph.FadeIn();

		// Feed callback
		if(globeLayer.activeZone != null){
			internalGraph.GetComponent<InternalConsole>().LoadProgress( globeLayer.activeZone.address );
			internalGraph.GetComponent<InternalConsole>().ShowInternal();
		}

	}

	// Launch external hivemind app
	public void LaunchExternalGraph(){

		// Quit other Hivemind apps
		if(internalMap != null){
			// Only one hivemind app is kept open at a time, whichever kind.
			internalMap.QuitApp();
		}

		if(externalMap != null){
			externalMap.QuitApp();
		}

		// Create instance and display
		externalMap = AppManager.GetInstance().LaunchApp(externalApp) as ExternalMapping;

		if(externalMap != null && globeLayer.activeZone != null){
			externalMap.LoadBlueprint(globeLayer.activeZone.extBlueprint, globeLayer.activeZone.address);
		}

	}

	// Launch internal hivemind app
	public void LaunchInternalGraph(){

		// Quit other Hivemind apps
		if(externalMap != null){
			externalMap.QuitApp();
		}

		if(internalMap != null){
			internalMap.QuitApp();
		}

		// Create instance and display
		internalMap = AppManager.GetInstance().LaunchApp(internalApp) as DroneFeed;

		// Change tag to active zone
		if(globeLayer.activeZone != null){

			// The title is set before Init, and it is what RegisterPhoneHack later compares wifi
			// names against.
			internalMap.title = globeLayer.activeZone.title;
			internalMap.Init();
			internalMap.LoadBlueprint(globeLayer.activeZone.intBlueprint, globeLayer.activeZone.address);
			
			// Change proxy to suit zone if exists
			SetProxy();

		}

	}

	// Change proxy server
	public void SetProxy(){

		// Reconnects only when the current proxy differs from the zone's breach address. An
		// unknown address leaves the proxy unchanged.
		if(globeLayer.activeZone != null && TurbineC2Registry.GetInstance().GetProxy() != globeLayer.activeZone.breach){

			TurbineC2Network n = TurbineC2Registry.GetInstance().GetNetworkByAddress(globeLayer.activeZone.breach);

			if(n != null){

				n.launchHivemind = false;
				n.InitConnection();

			}

		}

	}

	// Returns hivemind id of active zone
	public int GetHivemindNodeId(string hvm){

		// Needs hvmData from BuildHivemindNetwork. Returns the first id whose address matches, or
		// -1 when none does.
		foreach(JSONNode l in hvmData["data"]["hivemind"]["layers"].AsArray){
			foreach(JSONNode n in l["nodes"].AsArray){
				if( n["address"].Value == hvm ){
					return n["id"].AsInt;
				}
			}
		}

		return -1;

	}

	// Reload hivemind layer
	public void ReloadHivemind(){
		
		ResetGlobe();

		if(externalMap != null){
			externalMap.QuitApp();
		}

		if(internalMap != null){
			internalMap.QuitApp();
		}

		// Reloads whatever layer was last loaded, so a layer must already have been loaded.
		LoadLayer( activeLayer );

	}

	public void SearchEncryptedNode(string s){

		// The search string is the zone address in Base64. Every zone with that address is
		// decrypted and saved, because the loop does not stop early.
		string dec = Encrypter.FromBase64(s);
		
		foreach(HivemindZone zone in globeLayer.zones){

			if(zone.address == dec){
				zone.Decrypt();
				// Show must come after Decrypt, since Show does nothing while the zone is
				// encrypted.
				zone.Show();

				PlayerController.GetInstance().AddDecryptedNode( zone.address );
				PlayerController.GetInstance().Save();
			}

		}

	}

}
