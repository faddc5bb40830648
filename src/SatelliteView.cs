/*
 * Drives a satellite-imagery screen: the user enters latitude and longitude, the matching view
 * data and map textures are loaded, the globe turns to the point and zooms through three imagery
 * levels, and then a tracked target can be followed and its virtual assets scanned. Loading is a
 * chain of callbacks: InitCoordinates, SetImagery, CheckCoveredAreas, GetJsonTexts, delayGetImages
 * and GetImages, FinishInitCoordinates, ZoomArea, Dive, then OnLoadingComplete, which calls Dive
 * again until zoomIndex reaches 2. Tracking runs from TrackTarget through the tracker to
 * OnTrackingComplete, which starts a countdown that ends in LooseTarget. Every step shares
 * currentData, the parsed view JSON, and flags such as coordLocked, targetLocked and isRunning,
 * which Open, Update and the reset methods read to restore or tear down state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using DG.Tweening;
using SimpleJSON;
using System.Linq;
using UnityEngine.Networking;

public class SatelliteView : ARView
{
	public GameObject map; //references the map object
	public SatelliteViewWidget widget;
	public Image mapScale; //references the scale image value
	public Flash coordLabel;
	public AlphaBtn backBtn;
	public GameObject cLock;
	public SatelliteTracker tracker;
	public Image focusLoader; //references the focus loader image
	public Image focusOuter; //references the focus image outer object
	public MovingTarget target;
	public Image focus; //references the focus image object
	public Sprite focusNormal; //references the focus image normal state
	public Sprite focusActive; //references the focus image active state
	public CanvasGroup box; //references the focus target instance
	public CanvasGroup focusGrp;
	public GameObject assets;
	public SatelliteCountdown countdown;
	public GeneralSnapshot snapshot;


	public List<Billboard> billboardList; //list of all targets visible
	public Text vpnStatus;
	public Text areaErrorText;
	public Image vpnIcon;

	public AudioSource audioSrc;
	public AudioClip audioMain;
	public AudioClip audioZoom;

	public Flash areaError;
	public Flash networkActivity;
	public CanvasGroup virtualAssets;
	public CanvasGroup areaErrorIconGrp;

	public GameObject scanBtn;
	public RadarScan radarScan;

	[Header("Satellite View Config")]
	public float latitude;
	public float longitude;
	public List<Texture2D> imagery;
	/// <summary>
	/// Index into imagery of the texture shown on the map; -1 means no level has been shown yet,
	/// and OnLoadingComplete turns it into 0.
	/// </summary>
	public int zoomIndex = -1;
	public bool bingMapsEnabled;
	public string bingMapsKey;
	public Vector2 mapCenter;
	public Vector2 currentArea;
	public int zoom;
	public float lerpSpeed;
	public Color colorActive = Color.white;
	public Color colorNormal = Color.white;
	public bool coordLocked;
	public bool targetLocked;
	/// <summary>
	/// Proxy string read from the view data in OnTrackingComplete; Update compares it with the
	/// registry's proxy every frame to switch assets on or off.
	/// </summary>
	public string proxy;
	public bool areAssetsActive;
	public bool isRunning;
	public bool areWaypointsActive;
	/// <summary>
	/// Area centres tested by IsAreaCoverage; a point matches when it lies within one degree of a
	/// centre on both axes.
	/// </summary>
	public List<Vector2> coveredAreas;

	public bool virtualAssetsScan;

	public SatelliteOptionsManager optionsManager;

	[Header("Satellite View Components")]
	public CanvasGroup coordinatesInputGrp;
	public Pulse iconPulse;
	public Transform earthContainer; //references the earth container object
	public Transform earth; //references the earth object
	public GameObject marker; //references the marker object
	public InputField latInput; //references the latitude input
	public InputField lonInput; //references the longitude input
	public SatelliteViewLoader loader; //references the satellite view loader component

	/// <summary>
	/// Assigned in Start rather than Awake, so GetInstance returns null until this component's
	/// Start has run.
	/// </summary>
	private static SatelliteView instance = null;
	/// <summary>
	/// Target fill for mapScale; Update eases the displayed fill toward it rather than jumping.
	/// </summary>
	private float scaleValue;
	private EventSystem system;
	private string trackTarget;
	private string currentTrackingDevice;

	public List<JSONNode> datas = new List<JSONNode>();
	public JSONNode currentData;

	public Transform waypointsTransformRef;
	public SatelliteViewWaypoint waypointPrefab;
	public List<SatelliteViewWaypoint> waypoints = new List<SatelliteViewWaypoint>();
	public SatelliteViewAssetsManager assetsManager;
	public SatelliteLegend legendRef;
	private bool legendsSpawned = false;
	/// <summary>
	/// Index of the next entry in the view's Maps array to download; it also counts finished
	/// downloads so GetImages knows when all are in.
	/// </summary>
	private int uploadedImgsNumb;


	private void Awake()
	{
		zoomIndex = -1;
		cLock.SetActive(false);
		system = EventSystem.current;
		scanBtn.SetActive(false);
		// Runs before Start, so the virtual asset group starts hidden whatever its state in the
		// scene.
		DisableVirtualAssets();
	}

	public override void Start()
	{
		instance = this;
		RefreshTheme(GameController.GetInstance().theme);
		if (iconPulse != null)
		{
			iconPulse.Hide();
		}

		base.Start();
	}

	public static SatelliteView GetInstance() //singleton
	{
		return instance;
	}

	public override void Update()
	{
		if (isVisible)
		{
			//lerp to call from local var
			mapScale.fillAmount = Mathf.Lerp(mapScale.fillAmount,scaleValue,Time.deltaTime * lerpSpeed);

			if (Input.GetKeyDown(KeyCode.Tab))
			{
				if (system.currentSelectedGameObject)
				{
					// Tab moves focus to the selectable below the current one and activates it
					// only if it is an InputField, which lets the user step from latitude to
					// longitude.
					Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
					if (next != null)
					{
						InputField inputfield = next.GetComponent<InputField>();
						if (inputfield != null)
							inputfield.ActivateInputField();
					}
				}
			}

			// Either Enter key submits the coordinates; InitCoordinates does nothing once
			// coordinates are locked, so repeated presses are harmless.
			if (Input.GetKeyDown(KeyCode.Return) | Input.GetKeyDown(KeyCode.KeypadEnter))
			{
				InitCoordinates();
			}
		}

		// While a scan is on, assets follow the proxy match: a mismatch tears them down once, and
		// a match with a locked target activates them once, with areAssetsActive guarding both
		// edges so the calls are not repeated every frame.
		if (virtualAssetsScan)
		{
			if (TurbineC2Registry.GetInstance().GetProxy() != proxy)
			{
				if (areAssetsActive)
				{
					areAssetsActive = false;
					assetsManager.DeactivateAssets();
					vpnStatus.text = "VPN OFFLINE";
					vpnStatus.color = colorNormal;
					vpnIcon.color = colorNormal;
				}
			}
			else
			{
				if (!areAssetsActive && targetLocked)
				{
					areAssetsActive = true;
					Debug.Log("Enable Every Billboards!");
					assetsManager.ActivateAssets();
					legendRef.ActivateLegend();
					vpnStatus.text = "INTERCEPTING NETWORK ACTIVITY";
					vpnStatus.color = colorActive;
					vpnIcon.color = colorActive;
				}

				// The legend is reactivated every frame while the target stays locked, not just on
				// the activation edge.
				if (targetLocked)
				{
					legendRef.ActivateLegend();
				}
			}
		}

		base.Update();
	}

	public override void Open()
	{
		FadeIn();
		AnalyticsController.GetInstance().TrackPageView("App/SatelliteView");

		// With no locked coordinates the camera just zooms; otherwise the last session is
		// replayed, rerunning tracking if the target was locked but not running, then reapplying
		// the current imagery level.
		if (!coordLocked) {
			CameraController.GetInstance().ZoomAt(91);
		} else {
			if (targetLocked && !isRunning) {
				OnTrackingComplete();
			}

			OnLoadingComplete();
		}

		Vector3 rot = new Vector3(0,0,0);
		// Killing the running rotation first stops an earlier tween on the same transform from
		// fighting this one.
		DOTween.Kill(earthContainer, false);
		earthContainer.DOLocalRotate(rot, 0.3f).SetEase(Ease.OutCubic);

		audioSrc.clip = audioMain;
		audioSrc.Play();

		if (virtualAssetsScan)
		{
			EnableVirtualAssets();
		}
		OSAI.GetInstance().InitiateModule(7, 0);
		QuickTutorialManager.Instance.HideItem(5);
		base.Open();
	}

	public override void Close(bool audio = false)
	{
		FadeOut();
		CameraController.GetInstance().ResetZoom();
		CameraController.GetInstance().RemoveTarget();

		SetFocusNormal();
		box.alpha = 0;

		earth.GetComponent<Earth>().StartAutoAnim();

		DisableVirtualAssets();

		// Tilts the globe container back to -30 degrees on x, the opposite of the level pose that
		// Open restores.
		Vector3 rot = new Vector3(-30, 0, 0);
		DOTween.Kill(earthContainer, false);
		earthContainer.DOLocalRotate(rot, 0.3f).SetEase(Ease.OutCubic);
		if (audio)
		{
			audioSrc.clip = audioMain;
			audioSrc.Play();
		}
		base.Close(audio);
	}

	/// <summary>
	/// Returns the screen to coordinate entry: clears zoom, lock and tracking flags, waypoints,
	/// assets, legend, countdown and snapshot, restarts the globe's idle animation and shows the
	/// input group again.
	/// </summary>
	public void ResetCoordinates()
	{
		zoomIndex = -1;
		widget.FadeOut();
		widget.HideError();
		coordLocked = false;
		isRunning = false;
		areWaypointsActive = false;
		legendRef.ResetLegends();
		legendsSpawned = false;

		coordLabel.StartFlash();
		backBtn.DisableBtn();

		target.nextWaypoint = 0;

		CameraController.GetInstance().ZoomAt(91);

		scaleValue = 0;

		iconPulse.StopPulse();
		iconPulse.Hide();

		earth.GetComponent<Earth>().StartAutoAnim();
		cLock.SetActive(false);
		latInput.interactable = true;
		lonInput.interactable = true;
		focusLoader.color = colorNormal;
		focusOuter.color = colorNormal;

		target.Stop();
		target.Reset();

		optionsManager.ShowOptions();

		targetLocked = false;

		SetFocusNormal();
		box.alpha = 0;

		ResetWaypoints();
		DestroyAssets();
		DisableVirtualAssets();

		countdown.StopCount();
		snapshot.Reset();

		scanBtn.SetActive(false);
		virtualAssetsScan = false;

		tracker.StopTracking();

		audioSrc.Play();


		DOTween.Kill(coordinatesInputGrp,false);
		// Three yoyo loops of 0.05 s make the group blink; with an odd loop count the fade ends at
		// the target alpha of 1.
		coordinatesInputGrp.DOFade(1,0.05f).SetLoops(3, LoopType.Yoyo);
		coordinatesInputGrp.blocksRaycasts = true;
		coordinatesInputGrp.interactable = true;
	}

	public void InitCoordinates()
	{
		if (!coordLocked) {
			areaError.StopFlash(true);

			// The stored latitude and longitude are used as they are when either field is empty;
			// float.Parse throws FormatException on non-numeric text.
			if (!string.IsNullOrEmpty(latInput.text) && !string.IsNullOrEmpty(lonInput.text))
			{
				latitude = float.Parse(latInput.text);
				longitude = float.Parse(lonInput.text);
			}

			SetImagery(new Vector2(latitude,longitude));
		}
	}

	/// <summary>
	/// Runs once every map texture has been handled; it stops the idle spin, places a zero-scale
	/// marker on the globe at the entered point and rotates toward it.
	/// </summary>
	private void FinishInitCoordinates()
	{
		earth.GetComponent<Earth>().StopAutoAnim();

		//spawn marker
		if (marker == null)
		{
			marker = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			marker.transform.localScale = new Vector3(0,0,0);
			marker.transform.SetParent(earth,false);
		}

		// Places the marker on a sphere of radius 2.25 in the earth's local space; after LookAt
		// the marker's negated Euler angles give the rotations passed to ZoomArea.
		marker.transform.localPosition = GeoHelper.PolarToCartesian(latitude,longitude,2.25f);
		marker.transform.LookAt(earth.position);

		ZoomArea(-marker.transform.localEulerAngles.x,-marker.transform.localEulerAngles.y);
		coordLocked = true;
		coordLabel.StopFlash(true);

		cLock.SetActive(true);
		latInput.interactable = false;
		lonInput.interactable = false;
		focusLoader.color = colorActive;
		focusOuter.color = colorActive;
	}

	/// <summary>
	/// Turns the earth about y and its container about x over 2 seconds; only the earth tween's
	/// completion calls Dive, so the zoom sequence starts once per ZoomArea.
	/// </summary>
	public void ZoomArea(float x, float y)
	{
		Vector3 rot = new Vector3(0,y,0);
		DOTween.Kill(earth,false);
		earth.DOLocalRotate(rot, 2).SetEase(Ease.OutSine).OnComplete(Dive);

		rot = new Vector3(x, 0,0);
		DOTween.Kill(earthContainer, false);
		earthContainer.DOLocalRotate(rot, 2).SetEase(Ease.OutSine);

		audioSrc.clip = audioZoom;
		audioSrc.Play();
	}

	public void Dive()
	{
		Debug.Log("Dive!...");
		loader.StartLoading(OnLoadingComplete);
	}

	/// <summary>
	/// Called after each loader pass; it applies imagery[zoomIndex], so imagery must hold at least
	/// zoomIndex + 1 textures, and it moves one level deeper per call up to index 2.
	/// </summary>
	public void OnLoadingComplete()
	{
		
		CameraController.GetInstance().ZoomAt(110);
		CameraController.GetInstance().Glitch();
		if (!coordLocked) {	
			Debug.Log("a");
		}

		// Waypoints are built only on the first pass that finds any, and areWaypointsActive keeps
		// later passes from rebuilding them.
		if (!areWaypointsActive && currentData["data"]["View"]["Waypoints"].AsArray.Count > 0)
		{
			ResetWaypoints();
			InstanciateWaypoints();
			target.Move();
			areWaypointsActive = true;
		}

		if (zoomIndex == -1) {
			zoomIndex = 0;
		}
		map.GetComponent<MeshRenderer>().material.mainTexture = imagery[zoomIndex];
		// Maps levels to the scale bar fill: index 0 gives 1/3, 1 gives 2/3 and 2 gives a full
		// bar.
		scaleValue = ((float) zoomIndex + 1) / 3;

		if (isRunning)
		{
			SetFocusActive();
			box.alpha = 1;

			if (isVisible)
			{
				target.Follow();
				CameraController.GetInstance().Glitch();
			}
			
			if (!virtualAssetsScan)
			{
				scanBtn.SetActive(true);
			}
		}

		// Below level 2 the next dive is queued; at level 2 the sequence ends, showing the widget
		// and logging the confirmed area.
		if (zoomIndex < 2) {
			zoomIndex ++;
			StartCoroutine("DelayedDive");
		} else {
			widget.FadeIn(1);
			backBtn.EnableBtn();

			// log analytics info
			Dictionary<string, string> analyticsParams2 = new Dictionary<string, string>();
			analyticsParams2.Add("command", "satellite-confirmed");
			// The (int) cast truncates toward zero before Floor, so 48.85 gives 48 and -3.7 gives
			// -3.
			analyticsParams2.Add("lat", Mathf.Floor((int)currentArea.x).ToString());
			analyticsParams2.Add("lon", Mathf.Floor((int)currentArea.y).ToString());
			MissionCenter.GetInstance().RegisterSuccessfulCommand(analyticsParams2);
			CaseFile.GetInstance().RegisterActivity("satellite");
		}
	}

	public IEnumerator DelayedDive()
	{
		Debug.Log("Delayed Dive");
		// Waiting for the end of the frame lets the current loader callback return before Dive
		// starts the next load.
		yield return new WaitForEndOfFrame();
		Dive();
	}


	public void TrackTarget(string target, string trackingDevice)
	{
		trackTarget = target;
		currentTrackingDevice = trackingDevice;
		widget.StopPending();
		widget.HideError();
		optionsManager.HideOptions();
		Debug.Log("tracking...");

		tracker.StartTracking(OnTrackingComplete);
	}

	public void EnableVirtualAssets()
	{
		assets.SetActive(true);
		virtualAssets.alpha = 1;
		virtualAssets.interactable = true;
		virtualAssets.blocksRaycasts = true;
	}

	public void DisableVirtualAssets()
	{
		if (assets != null)
		{
			assets.SetActive(false);
		}
		
		virtualAssets.alpha = 0;
		virtualAssets.interactable = false;
		virtualAssets.blocksRaycasts = false;
	}

	/// <summary>
	/// Runs only once per lock; it shows the assets, hides the scan button and sets
	/// virtualAssetsScan, which Update then uses to track the proxy.
	/// </summary>
	public void ScanVirtualAssets()
	{
		if (!virtualAssetsScan)
		{
			EnableVirtualAssets();
			scanBtn.SetActive(false);
			virtualAssetsScan = true;
			widget.FadeOut();
			widget.HideError();
			radarScan.Scan();

			//save data
			Dictionary<string, string> analyticsParams2 = new Dictionary<string, string>();
			analyticsParams2.Add("command", "satellite-asset-scan");
			analyticsParams2.Add("lat", latitude.ToString());
			analyticsParams2.Add("lon", longitude.ToString());
			MissionCenter.GetInstance().RegisterSuccessfulCommand(analyticsParams2);
		}
	}

	/// <summary>
	/// Reads credentials and proxy from the view data, then accepts the track only if the requested
	/// target matches the credentials ignoring case and the device matches exactly; otherwise it
	/// shows an error and restores the options.
	/// </summary>
	public void OnTrackingComplete()
	{
		target.credentials = currentData["data"]["View"]["TrackingInfo"].Value;
		proxy = currentData["data"]["View"]["Proxy"].Value;

		if (trackTarget.ToLower() == target.credentials.ToLower() && currentTrackingDevice == currentData["data"]["View"]["TrackingDevice"].Value)
		{
			// After the first successful lock the assets are destroyed before being built again,
			// so repeated locks do not duplicate them.
			if (!legendsSpawned)
			{
				InstanciateAssets();
			}
			else
			{
				DestroyAssets();
				InstanciateAssets();
			}
		
			SetFocusActive();
			box.alpha = 1;
			snapshot.SetTarget(currentData["data"]["View"]["TargetValue"].AsArray[0].Value,currentData["data"]["View"]["TargetValue"].AsArray[1].Value);

			if (isVisible)
			{
				target.Follow();
				CameraController.GetInstance().Glitch();
			}

			countdown.SetCount(currentData["data"]["View"]["Timer"].AsFloat);
			// When the countdown runs out, LooseTarget is called, dropping the lock.
			countdown.StartCount(LooseTarget);
			targetLocked = true;


			//switch part : if assets are visible show them(no need to scan !)
			if (!virtualAssetsScan)
			{
				if (!legendsSpawned)
				{
					legendRef.SetItemsValue(currentData);
					legendsSpawned = true;
				}
				scanBtn.SetActive(true);
				Debug.Log("asad");
			}

			iconPulse.Show();
			isRunning = true;

			//save data
			Dictionary<string, string> analyticsParams = new Dictionary<string, string>();
			analyticsParams.Add("command", "satellite-vehicule-tracking");
			analyticsParams.Add("target", trackTarget.ToLower());
			MissionCenter.GetInstance().RegisterSuccessfulCommand(analyticsParams);
		}
		else {
			widget.StartPending();
			widget.ShowError("Target Not Found");

			optionsManager.ShowOptions();
		}
	}

	

	/// <summary>
	/// Pauses tracking without an error message: unlike LooseTarget it stops the countdown itself
	/// and leaves the focus box and hidden options as they are.
	/// </summary>
	public void FreezeTarget()
	{
		widget.StartPending();
		target.Stop();
		tracker.StopTracking();
		DisableVirtualAssets();
		SetFocusNormal();
		targetLocked = false;
		virtualAssetsScan = false;
		areAssetsActive = false;
		isRunning = false;
		countdown.StopCount();
		snapshot.Reset();
		ResetActivatedAssets();
	}

	/// <summary>
	/// Used as the countdown's callback, so it does not stop the countdown; it shows "Target Lost",
	/// hides the box and restores the options.
	/// </summary>
	public void LooseTarget()
	{
		widget.StartPending();
		widget.ShowError("Target Lost");
		target.Loose();
		iconPulse.Hide();
		DisableVirtualAssets();
		SetFocusNormal();
		box.alpha = 0;
		CameraController.GetInstance().Glitch();
		tracker.StopTracking();
		optionsManager.ShowOptions();
		targetLocked = false;
		virtualAssetsScan = false;
		areAssetsActive = false;
		isRunning = false;
		snapshot.Reset();
		ResetActivatedAssets();
		scanBtn.SetActive(false);
	}

	public void ResetActivatedAssets()
	{
		assetsManager.ResetAssets();
	}

	public void TakeSnapshot(string value)
	{
		loader.StartLoading(null);
		snapshot.GenerateSnapshot(3,value);
	}

	public void SetFocusActive()
	{
		focus.sprite = focusActive;
		RefreshTheme(GameController.GetInstance().theme);
		// The active focus sprite is drawn at 100x100 and the normal one at 42x42; RefreshTheme
		// reapplies the theme's alternate colour after the sprite swap.
		focus.GetComponent<RectTransform>().sizeDelta = new Vector2(100,100);
	}

	public void SetFocusNormal()
	{
		focus.sprite = focusNormal;
		focus.GetComponent<RectTransform>().sizeDelta = new Vector2(42,42);
	}

	/// <summary>
	/// Downloads a static aerial map with WWW and puts it on the MeshRenderer of this same
	/// GameObject, not on map; failures are only logged.
	/// </summary>
	IEnumerator GetMap()
	{
		WWW w = new WWW (GetQuery ());
		yield return w;

		if (string.IsNullOrEmpty(w.error))
		{
			GetComponent<MeshRenderer>().materials[0].mainTexture = w.texture;
		}
		else
		{
			Debug.LogError(w.error);
		}
	}

	string GetQuery()
	{
		// Builds a Bing Maps imagery request from mapCenter, zoom, a 2560x1440 JPEG size and
		// bingMapsKey.
		string query = "http://dev.virtualearth.net/REST/v1/Imagery/Map/Aerial/"+mapCenter.x.ToString()+","+mapCenter.y.ToString()+"/"+zoom.ToString();
		query+= "?mapSize=2560,1440";
		query+= "&format=jpeg";
		query+= "&key=" + bingMapsKey;

		return query;
	}


	/// <summary>
	/// Only colorActive follows the theme; the colour is pushed to the focus ring and VPN display
	/// only when they are currently in their active state.
	/// </summary>
	public void RefreshTheme(Theme t)
	{
		colorActive = t.baseColor;
		focus.color = t.altColor;
		if (coordLocked)
		{
			focusLoader.color = colorActive;
			focusOuter.color = colorActive;
		}

		if (areAssetsActive)
		{
			vpnStatus.color = colorActive;
			vpnIcon.color = colorActive;
		}
	}

	/// <summary>
	/// Starts a fresh load for an area: clears earlier textures and the download counter, asks for
	/// the area's view data and hides the coordinate input while it loads.
	/// </summary>
	public void SetImagery(Vector2 currentA)
	{
		imagery.Clear();
		uploadedImgsNumb = 0;
		currentArea = currentA;
		CheckCoveredAreas(currentArea);

		DOTween.Kill(coordinatesInputGrp,false);
		coordinatesInputGrp.DOFade(0,0.05f).SetLoops(3, LoopType.Yoyo);
		coordinatesInputGrp.blocksRaycasts = false;
		coordinatesInputGrp.interactable = false;
	}

	//we check if the current area has imagery by loading its view data
	public void CheckCoveredAreas(Vector2 currentArea)
	{
		float lat = Mathf.Floor((int)currentArea.x);
		float lon = Mathf.Floor((int)currentArea.y);

		areaError.speed = 1;
		areaErrorText.text = "CONFIRMING AREA";
		areaErrorIconGrp.alpha = 0;
		areaError.StartFlash();
		// Builds the view path from whole degrees, so latitude 48.85 and longitude 2.35 request
		// "48,2.json" under the media bucket.
		MediaLoader.GetInstance().GetString(MediaLoader.GetInstance().GetBucket()+"Satellite/Views/"+lat+","+lon+".json",GetJsonTexts,OnError);
	}

	/// <summary>
	/// Load failure for the view data: shows the no-coverage message and gives the coordinate input
	/// back to the user.
	/// </summary>
	void OnError(string s)
	{
		Debug.LogWarning(s);
		areaError.StartFlash();
		areaErrorIconGrp.alpha = 1;
		areaErrorText.text = "NO SATELLITE COVERAGE FOR THIS AREA";

		DOTween.Kill(coordinatesInputGrp,false);
		coordinatesInputGrp.DOFade(1,0.05f).SetLoops(3, LoopType.Yoyo);
		coordinatesInputGrp.blocksRaycasts = true;
		coordinatesInputGrp.interactable = true;
	}

	void GetJsonTexts(string result)
	{
		// An empty response counts as no coverage; only a non-empty one is parsed into currentData
		// and goes on to download images.
		if (result != string.Empty) {
			Dictionary<string, string> analyticsParams = new Dictionary<string, string>();
			analyticsParams.Add("command", "satellite-init");
			analyticsParams.Add("lat", Mathf.Floor((int)currentArea.x).ToString());
			analyticsParams.Add("lon", Mathf.Floor((int)currentArea.y).ToString());
			MissionCenter.GetInstance().RegisterSuccessfulCommand(analyticsParams);

			currentData = JSON.Parse(result);
			Debug.Log (currentData);
		} else {
			RefreshAreaError();
			areaError.StartFlash();
			return;
		}
	
		delayGetImages();
	}

	void delayGetImages()
	{
		// Fetches one map at a time, the entry at uploadedImgsNumb, so the textures are added to
		// imagery in the order of the Maps array.
		MediaLoader.GetInstance().GetImage(MediaLoader.GetInstance().GetBucket() + (string)currentData["data"]["View"]["Maps"].AsArray[uploadedImgsNumb] + ".jpg",GetImages,OnGetImagesError,false);
	}

	void GetImages(Texture2D result)
	{
		// A null texture is skipped but still counted, so imagery can end up shorter than the Maps
		// array.
		if (result != null)
		{
			imagery.Add(result);
		}
		uploadedImgsNumb++;

		if (uploadedImgsNumb == currentData["data"]["View"]["Maps"].AsArray.Count)
		{
			FinishInitCoordinates();
		}
		else
		{
			delayGetImages();
		}
		areaError.StopFlash(true);
	}

	void OnGetImagesError(string s)
	{
		Debug.LogWarning(s);
	}

	void RefreshAreaError()
	{
		// Slows the flash to 0.3 and shows the icon, marking the no-coverage state apart from the
		// faster "CONFIRMING AREA" flash.
		areaError.speed = 0.3f;
		areaErrorIconGrp.alpha = 1;
		areaErrorText.text = "NO SATELLITE COVERAGE FOR THIS AREA";
		areaError.StopFlash(true);
	}

	/// <summary>
	/// Creates one waypoint per JSON entry, using Transform[0] and Transform[1] as local x and y,
	/// and adds each position to the target's route in order; the target then starts at the first
	/// one at z -21, so at least one entry is required.
	/// </summary>
	public void InstanciateWaypoints()
	{
		foreach (JSONNode jn in currentData["data"]["View"]["Waypoints"].AsArray)
		{
			SatelliteViewWaypoint inst = Instantiate(waypointPrefab) as SatelliteViewWaypoint;
			inst.transform.SetParent(waypointsTransformRef, false);
			inst.transform.localPosition = new Vector3(jn["Transform"].AsArray[0].AsFloat, jn["Transform"].AsArray[1].AsFloat, 0);
			inst.speedRef = jn["currentSpeed"].AsFloat;
			inst.isVehicule = jn["IsAVehicle"].AsBool;
			target.waypoints.Add(inst.transform.localPosition);
			waypoints.Add(inst);
		}
		target.transform.localPosition = new Vector3(waypoints[0].transform.localPosition.x,waypoints[0].transform.localPosition.y,-21);
	}

	public void InstanciateAssets()
	{
		assetsManager.InstanciateAssets(currentData);
	}

	public void DestroyAssets()
	{
		assetsManager.DestroyAssets();
		areAssetsActive = false;
	}

	/// <summary>
	/// Clears the waypoint objects and the target's route together, so both lists stay in step.
	/// </summary>
	public void ResetWaypoints()
	{
		target.transform.localPosition = new Vector3(0,0,-21);
		for (int i = 0; i < waypoints.Count; i++)
		{
			Destroy(waypoints[i].gameObject);
		}

		target.waypoints.Clear();
		waypoints.Clear();
	}

	/// <summary>
	/// Starts loading the point itself, then for the first covered area lying within one degree on
	/// both axes loads that centre instead; for example (48.5, 2.3) matches centre (48, 2).
	/// </summary>
	private bool IsAreaCoverage(Vector2 latlon)
	{
		SetImagery(latlon);
		foreach (Vector2 v in coveredAreas)
		{
			if (latlon.x < v.x+1 && latlon.x > v.x-1 && latlon.y < v.y+1 && latlon.y > v.y-1)
			{
				SetImagery(v);
				return true;
			}
		}
		return false;
	}
}
