/*
 * Represents one zone icon on the hivemind globe: it holds the zone's hack status and runs tweened
 * scale animations on the zone, its background and its child nodes. Each frame, Update dims and
 * disables the icon when it sits further along z than the globe's centre, or when a non-master
 * client in a room is not viewing it. SetStatus turns the status into a sprite and a progress
 * value, and status 3 tints everything with completeColor, which RefreshTheme reloads from the
 * theme. ActivateZone, ExtrudeNodes and HideNodes set flags that ResetZone reads to decide whether
 * the nodes need resetting.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/*
	Domain: ARController
	Purpose: HivemindZone handles the interaction on zone level (scaling, rotating, disabling, revealing), and manages its child nodes.
*/
public class HivemindZone : MonoBehaviour {

	[Header("Settings")]
	public int id;
	public string title;
	public string address;
	public string breach;
	public string signature;
	/// <summary>
	/// SetStatus handles values 0 to 3, and progress is always derived from this value there.
	/// </summary>
	public int status;
	public float progress;
	public int extBlueprint;
	public int intBlueprint;
	public int uBlueprint;
	public bool encrypted;

	[Header("Components")]
	public HivemindGlobe globe;
	public Transform icon;
	public Transform background;
	public List<HivemindNode> nodes;
	public bool isActiveZone;
	public bool isExtruded;
	public bool isHidden;
	public Sprite iconNew;
	public Sprite iconHivemind;
	public Sprite iconUnknown;
	public Color completeColor;
	public HivemindNode endpoint;
	public bool disabled;
	public AudioSource audioSrc;
	private SpriteRenderer iconRenderer;
	private Color animColor;

	void Start () {

        if(GameController.GetInstance().theme != null){
            RefreshTheme( GameController.GetInstance().theme );
        }else{
    	    RefreshTheme( GameController.GetInstance().GetDefaultTheme() );
        }

	    // The background starts at zero scale, so it only appears when Hover scales it up.
	    background.localScale = Vector3.zero;
		iconRenderer = icon.GetComponent<SpriteRenderer>();

		// Encrypted zones start invisible, and Show will not scale them in until Decrypt clears
		// this flag.
		if(encrypted){
			transform.localScale = Vector3.zero;
		}
	}

	// Alpha zone depending on its position on the globe
	void Update () {

		animColor = icon.GetComponent<SpriteRenderer>().color;

		if(icon.position.z > globe.transform.position.z){
			animColor.a = 0.2f;
			iconRenderer.color = animColor;
			disabled = true;
		}else{
			animColor.a = 1f;
			iconRenderer.color = animColor;
			disabled = false;
		}

		// This runs after the depth check and overrides its result. For a non-master client in a
		// room, only the globe's active zone stays enabled.
		if( PhotonController.GetInstance().isInRoom && !PhotonNetwork.player.IsMasterClient && globe.activeZone != this ){

			animColor.a = 0.2f;
			iconRenderer.color = animColor;
			disabled = true;

		}

	}

	// Decrypt zone
	public void Decrypt(){
		encrypted = false;
	}

	// Sets icon radius from origin
	public void SetRadius(float radius){

		Vector3 pos = Vector3.zero;
		pos.z = -radius;
		icon.localPosition = pos;

		pos.z += 0.01f;
		background.localPosition = pos;

	}

	// Sets hacking status on zone
	public void SetStatus(int i){

		status = i;
		// For example, status 2 gives 0.667 and status 3 gives 1, which HivemindZoneInfo uses as
		// the progress bar's fill amount.
		progress = ( 1f / 3f ) * status;

		// Toggle sprite
		if(status == 0){
			icon.GetComponent<SpriteRenderer>().sprite = iconUnknown;
		}else if(status > 1){
			icon.GetComponent<SpriteRenderer>().sprite = iconHivemind;
		}else{
			icon.GetComponent<SpriteRenderer>().sprite = iconNew;
		}

		// Show complete if status 3
		if(status == 3){

			icon.GetComponent<SpriteRenderer>().color = completeColor;
			background.GetComponent<SpriteRenderer>().color = completeColor;

			foreach(HivemindNode n in nodes){
				// Accessing .material gives each renderer its own material instance, so only this
				// zone's triangles are recoloured.
				n.triangle.GetComponent<MeshRenderer>().material.SetColor("_Color", completeColor);
				n.isComplete = true;
			}

		}

	}

	// Sets endpoint on zone
	public void SetEndpoint(HivemindNode e){
		endpoint = e;
		endpoint.isEndpoint = true;
	}

	// Handles hover on zone
	public void Hover(){

		DOTween.Kill( background );
		background.DOScale( new Vector3(0.2f, 0.2f, 1f), 0.2f).SetEase( Ease.InOutQuad );
		audioSrc.Play();

	}

	// Handles on no hover on zone
	public void Leave(){

		DOTween.Kill( background );
		background.DOScale( Vector3.zero, 0.2f).SetEase( Ease.InOutQuad );

	}

	// Activates zone
	public void ActivateZone(){

		isActiveZone = true;

		// Extrude nodes
		foreach(HivemindNode n in nodes){
			n.Activate();
		}

		globe.SetActiveZone(this);

		// The running tween is killed first so that a Show or Hide still in progress does not
		// fight this scale.
		DOTween.Kill( transform );
		transform.DOScale( new Vector3(1.2f, 1.2f, 1.2f), 0.2f).SetEase( Ease.OutBack );

		HivemindView view = ARController.GetInstance().hivemindView;
		view.encryptionGate.FadeOut();

	}

	// Handles deactivation
	public void DeactivateNodes(){

		isActiveZone = false;

		foreach(HivemindNode n in nodes){
			n.Deactivate();
		}

	}

	// Resets zone and its nodes
	public void ResetZone(){

		Show();

		// Nodes are reset only when one of these states could have changed them.
		if(isExtruded || isHidden || isActiveZone){
			ResetNodes();
		}

		isExtruded = false;
		isActiveZone = false;
		isHidden = false;

	}

	// Extrudes nodes without activating them
	public void ExtrudeNodes(){

		isExtruded = true;

		foreach(HivemindNode n in nodes){
			n.Extrude();
		}

	}

	// Hide nodes
	public void HideNodes(){

		isHidden = true;

		foreach(HivemindNode n in nodes){
			n.HideTriangle();
		}

	}

	// Resets nodes
	public void ResetNodes(){

		foreach(HivemindNode n in nodes){
			n.Reset();
		}

	}

	// Scales in zone icon
	public void Show(){

		// Encrypted zones are skipped here, so ResetZone leaves them hidden.
		if(!encrypted){
			DOTween.Kill( transform );
			transform.DOScale( Vector3.one, 0.2f).SetEase( Ease.OutBack );
		}

	}

	// Scales out zone icon
	public void Hide(){

		DOTween.Kill( transform );
		transform.DOScale( Vector3.zero, 0.2f).SetEase( Ease.InBack );

	}

	// Handles theme refresh
	public void RefreshTheme(Theme t){

		completeColor = t.successColor;

		if(status == 3){

			icon.GetComponent<SpriteRenderer>().color = completeColor;
			background.GetComponent<SpriteRenderer>().color = completeColor;

			foreach(HivemindNode n in nodes){
				n.triangle.GetComponent<MeshRenderer>().material.SetColor("_Color", completeColor);
			}

		}

	}

}
