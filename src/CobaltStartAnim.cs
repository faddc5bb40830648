/*
 * Plays an intro once at Start by fading in six flicker animations in order and activating every
 * bar with 0.5. flickerAnims needs at least six entries or the indexing throws.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CobaltStartAnim : MonoBehaviour
{
    public List<TweenFlicker> flickerAnims = new List<TweenFlicker>();
    public List<ScaleBar> bars = new List<ScaleBar>();
   
	void Start () {
        StartCoroutine(StartAnim());
	}
	
	void Update () 
	{
		
	}

    /// <summary>
    /// Timeline: item 0 at 0 s; items 1, 2 and the bars at 0.3 s; item 3 at 0.6 s; item 4 at 0.9 s;
    /// item 5 at 1.2 s.
    /// </summary>
    IEnumerator StartAnim()
    {
        flickerAnims[0].FadeIn(0);
        yield return new WaitForSeconds(0.3f);

        flickerAnims[1].FadeIn(true);

        foreach (ScaleBar bar in bars)
        {
            bar.Activate(0.5f);
        }

        flickerAnims[2].FadeIn(true);

        yield return new WaitForSeconds(0.3f);

        flickerAnims[3].FadeIn(true);

        yield return new WaitForSeconds(0.3f);

        flickerAnims[4].FadeIn(0);

        yield return new WaitForSeconds(0.3f);

        flickerAnims[5].FadeIn(0);

    }
}
