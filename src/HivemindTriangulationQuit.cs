using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;

/*
	Domain: ARController
	Purpose: HivemindTriangulationQuit handles the blinking UI in triangulation mode for the player to escape.
*/
public class HivemindTriangulationQuit : MonoBehaviour {

	private static HivemindTriangulationQuit instance;

    public CanvasGroup grp;

    void Start () {

	    grp = GetComponent<CanvasGroup>();

        instance = this;
	}

    public static HivemindTriangulationQuit GetInstance(){
		return instance;
	}

	// Fade in and blink UI
    public void FadeIn(){

        // Killing first stops a running blink or fade from fighting the new tween.
        DOTween.Kill(grp);
        // An endless yoyo loop pulses the alpha up to 1 and back until another call kills it.
        grp.DOFade(1, 1.5f).SetLoops(-1, LoopType.Yoyo);

    }

    // Fade out UI
    public void FadeOut(){
 
        DOTween.Kill(grp);
        // With a single loop the yoyo type has no effect, so this is one plain fade to 0.
        grp.DOFade(0f, 0.5f).SetLoops(1, LoopType.Yoyo);
        
    }
    
}
