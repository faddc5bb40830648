/*
 * Counts down from maxSec seconds, kept in milliseconds, and shows minutes, seconds and
 * hundredths. StartCount resets to the full time, starts the flash and sound, and stores an
 * optional callback. Update lowers the count by real frame time. When the count reaches zero or
 * below, it calls the callback once and stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class SatelliteCountdown : MonoBehaviour
{
    public int maxSec;
    public int max;
    public float count;
    public Text minutes, seconds, milliseconds;
    public bool counting;
    public Flash flash;
    public AudioSource audioSrc;
    private OnSatelliteCountdownComplete onComplete;
    void Start()
    {
        // max is in milliseconds, so maxSec 90 gives 90000.
        max = maxSec*1000;
    }

    void Update()
    {
        if(counting)
        {
            int countInt = Mathf.FloorToInt(count);
            int min = (countInt / 1000) / 60;
            int sec = (countInt / 1000) % 60;
            // The last field is hundredths. For example, count 83456 gives min 1, sec 23, and a
            // remainder of 456 divided by 10, which is 45.
            int ms = (countInt - (min * 60 * 1000) - (sec * 1000)) / 10;
            minutes.text = ((min<10)?"0":string.Empty) + min;
            seconds.text = ((sec<10)?"0":string.Empty) + sec;
            milliseconds.text = ((ms<10)?"0":string.Empty) + ms;
            
            // Leading fields that have reached zero are dimmed. StartCount restores full opacity.
            if(min==0) 
			{
				minutes.GetComponent<CanvasGroup>().alpha = 0.2f;
				if(sec==0) 
				{
					seconds.GetComponent<CanvasGroup>().alpha = 0.2f;
					if(ms==0) 
					{
						milliseconds.GetComponent<CanvasGroup>().alpha = 0.2f;
					}
				}
			}
			
			
            count-=Time.deltaTime*1000.0f;
		    if(count<=0.0f) 
		    {
		        OnCountComplete();
		    }
        }
    }

    /// <summary>
    /// StartCount overwrites count with max, so SetCount only has an effect while a countdown is
    /// already running.
    /// </summary>
    public void SetCount(float time)
    {
        count = time;
    }
	
	public void StartCount(OnSatelliteCountdownComplete cb=null)
    {
        // A call while counting is ignored, so the stored callback cannot be replaced mid-count.
        if(!counting)
        {
            onComplete = cb;
            
				minutes.GetComponent<CanvasGroup>().alpha = 1;
				seconds.GetComponent<CanvasGroup>().alpha = 1;
				milliseconds.GetComponent<CanvasGroup>().alpha = 1;
			counting = true;
			count = max;
			flash.StartFlash();
			audioSrc.Play();
        }
    } 

    public void StopCount()
    {
        counting = false;
        flash.StopFlash();
        audioSrc.Stop();
    }
	
	private void OnCountComplete()
	{
		if(onComplete!=null) 
        {
            onComplete();
            // The callback is cleared after it runs, so it fires once per countdown.
            onComplete = null;
        }
        StopCount();
	}
}

public delegate void OnSatelliteCountdownComplete();
