/*
 * Builds and drives a globe of triangle nodes and clickable zones. Generate creates the node grid
 * once and shuffles it. RenderZones later cuts that shuffled list into consecutive slices, one per
 * JSON zone entry, so Generate must run first. AnimIn and AnimOut scale the globe between
 * hiddenScale and visibleScale, and a finished scale-in spawns the radial branches. SetActiveZone
 * moves the focus, extrudes or hides random groups of other zones and informs the AR controller's
 * hivemind view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using SimpleJSON;
using LT;

public class HivemindGlobe : MonoBehaviour
{
	public HivemindNode nodeObj;
	public float radius;
	public List<GeoCoordinate> coords;
	public Transform nodeContainer;
	public Transform zoneContainer;
	public Transform branchContainer;
	public GameObject branchObj;
	public HivemindZone zone;
	public Vector3 hiddenScale;
	public Vector3 visibleScale;
	public List<Transform> branches;
	public List<HivemindZone> zones;
	public CutoutGlitch outerShpere;
	public Transform shadow;
	public HivemindZone activeZone;
	public AudioSource audioSrc;
	public MonoPool srcZonesPool;
	public GameObject zoneObj;

	private List<HivemindZone> extruded = new List<HivemindZone>();
	private List<HivemindZone> hidden = new List<HivemindZone>();
	private List<HivemindNode> nodes = new List<HivemindNode>();

	void Start()
	{
		transform.localScale = hiddenScale;
		Vector3 rot = new Vector3(0, 180, 0);
		transform.localEulerAngles = rot;
	}

	public void AnimIn(float delay = 0)
	{
        nodeContainer.gameObject.SetActive(true);
		// Killing without completing drops a running AnimOut tween before its OnComplete, so
		// OnAnimOutComplete cannot disable the nodes after this scale-in has begun.
		DOTween.Kill(transform, false);
        transform.DOScale(visibleScale, 0.5f).SetEase(Ease.OutBack).SetDelay(delay).OnComplete(OnAnimInComplete);
		DOTween.Kill(shadow, false);
		shadow.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(delay);
	}

	public void AnimOut(float delay = 0)
	{
		DOTween.Kill(transform, false);
		transform.DOScale(hiddenScale, 0.5f).SetEase(Ease.OutBack).SetDelay(delay).OnComplete(OnAnimOutComplete);
	}

	public void OnAnimInComplete()
	{
		RenderBranches(30);
	}

	public void OnAnimOutComplete()
	{
        nodeContainer.gameObject.SetActive(false);
	}

	public void Generate()
	{
		Vector3 rot = new Vector3(0, 0, 0);
		if (nodes.Count == 0) {
			// Counts follow the circumference at 0.25 spacing: for radius 1, 2π/0.25 ≈ 25.13
			// floors to 25, so cntH is 25, cntW is 50, incW is 7.2 degrees and incH is 14.4
			// degrees.
			int cntW = (int) Mathf.Floor(2 * Mathf.PI * radius / 0.25f) * 2;
			int cntH = (int) Mathf.Floor(2 * Mathf.PI * radius / 0.25f);
			float incW = 360f / cntW; 
			float incH = 360f / cntH; 
			for (int i = 0; i <= 8; i++) {
				for (int j = 0; j < cntW; j++) {
					HivemindNode node = InstantiateNode(radius, rot);
					// Odd columns are flipped on even rows and even columns on odd rows, a
					// checkerboard in which neighbouring triangles point opposite ways.
					if (i % 2 == 0) {
						if (j % 2 != 0) {
							node.Invert();
						}
					}
					else {
						if (j % 2 == 0) {
							node.Invert();
						}
					}
					// rot.y is not reset between rows; after cntW steps it has grown by about 360
					// degrees, which is the same heading.
					rot.y += incW;
				}
				rot.x += incH;
			}
		}
		nodes = Shuffle(nodes);
		nodeContainer.gameObject.SetActive(false);
	}

	// ZONES ---------------------------

	public void SetActiveZone(HivemindZone z)
	{
		// Null clears the focus: every zone is reset and the view deactivates its zone. The sound
		// plays either way.
		audioSrc.Play();
		if (z == null) {
			activeZone = z;
			foreach (HivemindZone zone in zones) {
				zone.ResetZone();
			}
			ARController.GetInstance().hivemindView.DeactivateZone();
			return;
		}
		if (activeZone != null && activeZone != z) {
			activeZone.DeactivateNodes();
		}
		// Int Random.Range excludes its upper bound, so randStart runs from 0 to zones.Count - 3.
		// For 12 zones and randStart 4, randEnd is Min(10, 7) = 7, covering indices 4 to 10.
		int randStart = UnityEngine.Random.Range(0, zones.Count - 2);
		int randEnd = Mathf.Min(10, zones.Count - randStart - 1);
		// Shuffle reorders extruded in place and returns it, so this fixed window picks a random
		// set of zones. hidden is sampled the same way below.
		List<HivemindZone> staticZones = Shuffle(extruded).GetRange(randStart, randEnd);
		foreach (HivemindZone zone in staticZones) {
			if (zone != z) {
				zone.ExtrudeNodes();
			}
		}
		List<HivemindZone> zonesHidden = Shuffle(hidden).GetRange(randStart, randEnd);
		foreach (HivemindZone zone in zonesHidden) {
			if (zone != z) {
				zone.HideNodes();
			}
		}
		foreach (HivemindZone zone in zones) {
			if (zone != z) {
				zone.Hide();
			}
		}
		activeZone = z;
		ARController.GetInstance().hivemindView.ActivateZone(activeZone);
	}

	public void SelectNextZone()
	{
		// GetZoneIndex gives 0 for a null or unknown activeZone, so with no focus Next selects
		// index 1 and Prev wraps to the last zone.
		int currIndex = GetZoneIndex(activeZone);
		currIndex ++;
		if (currIndex > GetTotalZones() - 1) {
			currIndex = 0;
		}
		SetActiveZone(zones[currIndex]);
	}

	public void SelectPrevZone()
	{
		int currIndex = GetZoneIndex(activeZone);
		currIndex --;
		if (currIndex < 0) {
			currIndex = GetTotalZones() - 1;
		}
		SetActiveZone(zones[currIndex]);
	}

	public void RandomAnim()
	{
		foreach (HivemindNode node in nodes) {
			node.RandomScale();
		}
	}

	/// <summary>
	/// The pivot is parented in local space and rotated, and its triangle is offset along local Z
	/// by -rad, which puts the triangle on the sphere's surface.
	/// </summary>
	public HivemindNode InstantiateNode(float rad, Vector3 rot)
	{
		HivemindNode node = Instantiate(nodeObj);
		node.transform.SetParent(nodeContainer, false);
		node.SetRadius(-rad);
		node.SetRotation(rot);
		nodes.Add(node);
		return node;
	}

	public void SetRotation(float angle)
	{
		// Unity's overloaded equality makes this false once the component is destroyed, so a late
		// caller never touches a destroyed transform.
		if (this != null) {
			Vector3 rot = new Vector3(0, angle, 0);
			transform.localEulerAngles = rot;
		}
	}

	private Vector3 GetRandomPos()
	{
		return UnityEngine.Random.onUnitSphere * radius;
	}

	/// <summary>
	/// Maps degrees of latitude and longitude onto the sphere with Y up: lat 0, lon 0 gives
	/// (radius, 0, 0) and lat 90 gives (0, radius, 0).
	/// </summary>
	private Vector3 GetPos(GeoCoordinate c)
	{
		float la = c.lat * Mathf.PI / 180;
		float lo = c.lon * Mathf.PI / 180;
		Vector3 pos = Vector3.zero;
		pos.x = Mathf.Cos(la) * Mathf.Cos(lo) * radius;
		pos.z = Mathf.Cos(la) * Mathf.Sin(lo) * radius;
		pos.y = Mathf.Sin(la) * radius;
		return pos;
	}

	// BRANCHES ---------------------------

	public void RenderBranches(int cnt)
	{
		if (branches.Count == 0) {
			// inc is the golden angle, about 2.4 radians, giving a Fibonacci-sphere spiral. off is
			// 1/16, so for cnt 30, y runs from -0.96875 to 0.84375.
			float inc = Mathf.PI * (3 - Mathf.Sqrt(5));
			float off = 2f / 32;
			float x = 0;
			float y = 0;
			float z = 0;
			float r = 0;
			float phi = 0;
			for (int i = 0; i < cnt; i++) {
				y = i * off - 1 + (off / 2);
				r = Mathf.Sqrt(1 - y * y);
				phi = i * inc;
				x = Mathf.Cos(phi) * r;
				z = Mathf.Sin(phi) * r;
				Vector3 pos = new Vector3(x, y, z) * 2;
				GameObject branch = Instantiate(branchObj);
				branch.transform.SetParent(branchContainer, false);
				branch.transform.localPosition = pos;
				Vector3 scale = new Vector3(0.03f, 0.03f, UnityEngine.Random.Range(0.2f, 1f));
				branch.transform.localScale = scale;
				branch.name = "Branch";
				branches.Add(branch.transform);
				branch.transform.LookAt(transform.position);
			}
		}
	}

	// ZONES ---------------------------

	public void RenderZones(JSONNode data, bool encrypted = false)
	{
		ClearZones();
		int nodeCount = data.AsArray.Count;
		List<List<HivemindNode>> distribution = GetNodeDistribution(nodeCount);
		Vector3 rot = Vector3.zero;
		rot.y = 180;
		// This is integer division before conversion: 7 entries give 51 degrees, not 51.43, and an
		// empty array throws.
		float inc = 360 / nodeCount;
		int i = 0;
		foreach (JSONNode node in data.AsArray) {
			zoneObj = srcZonesPool.Pool.GetInstance() as GameObject;
			zoneObj.SetActive(true);
			zone = zoneObj.GetComponent<HivemindZone>();
			zone.transform.SetParent(zoneContainer, false);
			zone.gameObject.name = "Zone " + i;
			rot.y += inc;
			if (i % 2 == 0) {
				rot.x = 5;
			}
			else {
				rot.x = 30;
			}
			zone.id = node["id"].AsInt;
			zone.title = node["title"].Value;
			zone.address = node["address"].Value;
			zone.breach = node["breach"].Value;
			zone.signature = node["signature"].Value;
            zone.extBlueprint = node["ext"].AsInt;
            zone.intBlueprint = node["int"].AsInt;
			zone.SetRadius(2);
			zone.nodes = distribution[i];
			zone.globe = this;
            zone.transform.localEulerAngles = rot;
			zone.encrypted = encrypted;
			// Local player records override the JSON status, and later checks win: hacked (3)
			// beats IsHVMExt (2), which beats scanned (1).
			int status = node["status"].AsInt;
			// hvm patch
			if (PlayerController.GetInstance().IsHVMScanned(zone.id)) {
				status = 1;
			}
            if (PlayerController.GetInstance().IsHVMExt(zone.id)) {
				status = 2;
			}
            if (PlayerController.GetInstance().IsHVMHacked(zone.id)) {
				status = 3;
			}
            // hvm patch
			if (encrypted && !PlayerController.GetInstance().IsDecryptedNode(zone.address)) {
				zone.gameObject.SetActive(false);
			}
			zone.SetStatus(status);
			zone.SetEndpoint(zone.nodes[UnityEngine.Random.Range(0, zone.nodes.Count)]);
			zones.Add(zone);
			extruded.Add(zone);
			hidden.Add(zone);
			i ++;
		}
	}

	public void ClearZones()
	{
		foreach (HivemindZone zone in zones) {
			zone.gameObject.SetActive(false);
		}
		zones.Clear();
	}

	public List<List<HivemindNode>> GetNodeDistribution(int count)
	{
		List<List<HivemindNode>> res = new List<List<HivemindNode>>();
		// nodes.Count / count is already integer division. With 450 nodes and 7 zones, dist is 64,
		// giving seven slices of 64 and an eighth of 2 that RenderZones never indexes.
		int dist = (int) Mathf.Floor(nodes.Count / count);
		int it = 0;
		while (it < nodes.Count) {
			res.Add(nodes.GetRange(it, Mathf.Min(dist, nodes.Count - it)));
			it += dist;
		}
		return res;
	}

    public List<T> Shuffle<T>(List<T> list)  
	{  
		System.Random rng = new System.Random();
		int n = list.Count;  
		while (n > 1) {  
			n--;  
			int k = rng.Next(n + 1);  
			T value = list[k];  
			list[k] = list[n];  
			list[n] = value;  
		}
		return list;  
	}

	public int GetZoneIndex(HivemindZone zone)
	{
		int i = 0;
		foreach (HivemindZone z in zones) {
			if (z == zone) {
				return i;
			}
			i ++;
		}
		return 0;
	}

	public int GetTotalZones()
	{
		return zones.Count;
	}

}
