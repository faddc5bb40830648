using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/*
	Domain: ARController
	Purpose: HivemindZoneInfo displays a given hivemind zone, its title, address, and identification icon.
*/
public class HivemindZoneInfo : MonoBehaviour {

	public CanvasGroup grp;
    public CanvasGroup inner;

    public Text title;
    public Text address;
    public Image progress;
	public RawImage icon;
	public Texture2D iconNew;
	public Texture2D iconFound;
	public Texture2D iconHivemind;
	private HivemindZone zone;
	private Color colorNormal = new Color(1f, 1f, 1f, 1f);

	void Start () {
	    // The panel starts invisible until FadeIn is called.
	    grp.alpha = 0f;
    }

    // Fades in info
	public void FadeIn(){
		
		DOTween.Kill(grp);
		grp.DOFade(1f, 0.5f);    

	}

	// Fades out info
	public void FadeOut(){

		DOTween.Kill(grp);
		grp.DOFade(0f, 0.5f);   

	}

	// Sets and displays data
	public void SetData(HivemindZone z){

		zone = z;

		// For new zone
		if( zone.status == 0 ){
			// Unknown zones show a fixed title and an empty address, so nothing about the network
			// is revealed.
			icon.texture = iconNew;
			title.text = "UNKNOWN NETWORK";
			address.text = string.Empty;
		}

		// For external zone
		else if ( zone.status == 1 ){
			icon.texture = iconFound;
			title.text = zone.title;
			address.text = zone.address;
		}

		// For internal zone
		else {
			icon.texture = iconHivemind;
			title.text = zone.title;
			address.text = zone.address;
		}

		// The bar always refills from zero, so every SetData replays the fill animation.
		progress.fillAmount = 0f;
		DOTween.Kill(progress);
		progress.DOFillAmount(zone.progress, 0.5f).SetEase(Ease.InOutQuad);

		if(zone.status == 3){
			icon.color = zone.completeColor;
			progress.color = zone.completeColor;
			title.color = zone.completeColor;
		}else{
			// The icon goes back to plain white, while the bar and title take the theme's base
			// colour.
			icon.color = new Color(1f, 1f, 1f);
			progress.color = colorNormal;
			title.color = colorNormal;
		}

	}

	// Handles theme refresh
	public void RefreshTheme(Theme t){

		colorNormal = t.baseColor;

		// If not complete
		if(zone == null || zone.status < 3){
			progress.color = t.baseColor;
			title.color = t.baseColor;
		// If complete
		}else{
			progress.color = t.successColor;
			title.color = t.successColor;
			icon.color = t.successColor;

		}

	}

}
