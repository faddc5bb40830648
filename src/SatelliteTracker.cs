/*
 * Runs a timed tracking sequence. Markers fade in and then jump to random positions once a second
 * for the set number of iterations. After that, the optional callback fires once, the markers fade
 * out and the sound stops. StopTracking cancels the run and drops the callback, so it does not
 * fire.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SatelliteTracker : MonoBehaviour
{
    public int index;
    public int iterations = 50;
    public List<SatelliteTrackerMarker> markers;
    public AudioSource audioSrc;
    OnSatelliteTrackerComplete onComplete;

    public void StartTracking(OnSatelliteTrackerComplete cb = null)
    {
        onComplete = cb;
        // Stopping the coroutine first and resetting index makes a restart begin from zero instead
        // of running two coroutines at once.
        StopCoroutine("Track");
        index = 0;
        StartCoroutine("Track");
        audioSrc.Play();
    }

    public void StopTracking()
    {
        StopCoroutine("Track");
        audioSrc.Stop();
        onComplete = null;
        foreach (SatelliteTrackerMarker mkr in markers)
        {
            mkr.FadeOut();
        }
    }

    IEnumerator Track()
    {
        foreach (SatelliteTrackerMarker mkr in markers)
        {
            mkr.FadeIn();
        }

        // With the default of 50 iterations the run lasts about 50 seconds, and each marker's 1 s
        // move tween fills each 1 s wait.
        while (index < iterations)
        {
            foreach (SatelliteTrackerMarker mkr in markers)
            {
                Vector2 pos = new Vector2(0f, 0f);
                // Positions are drawn from a square 1000 units wide centred on the anchor origin.
                pos.x = Random.Range(-500f, 500f);
                pos.y = Random.Range(-500f, 500f);
                mkr.SetPos(pos);
            }

            index++;
            yield return new WaitForSeconds(1f);
        }

        if (onComplete != null)
        {
            onComplete();
            onComplete = null;
        }

        foreach (SatelliteTrackerMarker mkr in markers)
        {
            mkr.FadeOut();
        }

        audioSrc.Stop();
    }
}
