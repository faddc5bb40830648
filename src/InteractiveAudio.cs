/*
 * Drives an audio player UI. Play, Pause, Stop, Replay, SetClip and Seek control one AudioSource.
 * Update polls that source every frame and copies its playback progress onto a slider, a radial
 * fill, a percent label and a timer. A change in playing state grows or shrinks the graph and
 * starts or stops every bar's animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class InteractiveAudio : MonoBehaviour
{
    public AudioSource audioSrc;
    public Slider seekbar;
    public List<WaveformBar> bars;
    public Transform graph;
    public Text timer;
    public Text percent;
    public Image circle;

    /// <summary>
    /// Update calls StartAnim or StopAnim every frame, so this flag lets each tween fire only when
    /// playback changes.
    /// </summary>
    bool isAnimated = false;
    bool isPaused = false;
    bool isStarted = false;

    void Start()
    {
        graph.localScale = Vector3.zero;
    }

    void Update()
    {
        if(audioSrc.isPlaying)
        {
            seekbar.value = audioSrc.time / audioSrc.clip.length;
            circle.fillAmount = seekbar.value;
            // Rounds up. For example, 3.21 s of a 10 s clip gives 0.321, which shows as 33%.
            percent.text = Mathf.Ceil(seekbar.value * 100).ToString() + "%";
            timer.text = audioSrc.time.ToString("F");
            StartAnim();
        }
        else
        {
            // isStarted stays true after Play while paused or after the clip ends. The last
            // progress values then stay on screen until Stop clears the flag.
            if(!isStarted)
            {
                seekbar.value = 0;
                circle.fillAmount = 0;
                percent.text = "0%";
                timer.text = "0.00";
            }
            StopAnim();
        }
    }

    public void SetClip(AudioClip clip)
    {
        audioSrc.clip = clip;
        Play();
    }

    public void Play()
    {
        if(isPaused)
        {
            audioSrc.UnPause();
        }
        else
        {
            audioSrc.Play();
        }
        isPaused = false;
        isStarted = true;
    }

    public void Pause()
    {
        isPaused = true;
        audioSrc.Pause();
    }

    public void Stop()
    {
        isPaused = false;
        isStarted = false;
        audioSrc.Stop();
        audioSrc.time = 0;
        seekbar.value = 0;
    }

    public void Replay()
    {
        Stop();
        Play();
    }
        
    public void Seek()
    {
        if(audioSrc.clip != null)
        {
            audioSrc.time = seekbar.value * audioSrc.clip.length;
        }
    }

    void StartAnim()
    {
        if(!isAnimated)
        {
            isAnimated = true;
            // Kills any running scale tween on the graph so an unfinished shrink does not fight
            // this grow.
            DOTween.Kill(graph);
            graph.DOScale(Vector3.one, 0.4f).SetEase(Ease.InOutQuint);
            foreach(WaveformBar bar in bars)
            {
                bar.StartAnim();
            }
        }
    }

    void StopAnim()
    {
        if(isAnimated)
        {
            isAnimated = false;
            DOTween.Kill(graph);
            graph.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InOutQuint);
            foreach(WaveformBar bar in bars)
            {
                bar.StopAnim();
            }
        }
    }
}
