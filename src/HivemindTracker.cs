using UnityEngine;

/*
	Domain: ARController
	Purpose: HivemindTracker detects user interactions with a given hivemind zone and executes corresponding actions.
*/
public class HivemindTracker : MonoBehaviour {

	public HivemindZone zone;

	// Sets hover on zone
	void OnMouseEnter(){

		if(ARController.GetInstance().isInteractable && !zone.disabled && !zone.isActiveZone){

			zone.Hover();

			// Only known zones (status above zero) show the address label. Unknown zones still
			// grow on hover but reveal nothing.
			if(zone.status > 0){
				ARController.GetInstance().hivemindView.OnZoneOver(zone);
			}

		}

	}

	// Removes hover on zone
	void OnMouseExit(){

		if(ARController.GetInstance().isInteractable){

			if(!zone.disabled && !zone.isActiveZone){
				zone.Leave();
			}

			// The label is hidden on every exit, even for disabled or active zones, so a label
			// shown before the zone changed state cannot linger.
			ARController.GetInstance().hivemindView.OnZoneLeave();
		}

	}

	// Open zone
	void OnMouseUpAsButton() {

		if(ARController.GetInstance().isInteractable && !zone.disabled && !zone.isActiveZone){
			
			zone.Leave();
			zone.ActivateZone();
			ARController.GetInstance().hivemindView.OnZoneLeave();

		}
		
	}


}
