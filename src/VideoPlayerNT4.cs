/*
 * Plays a video clip or URL into a RawImage, routes its sound through an AudioSource, and flickers
 * a CanvasGroup in and out using DOTween. Each PlayMovie overload stops current playback and
 * stores its source. It then starts a coroutine that prepares the player, binds its texture,
 * plays, sets isStarted and fades in. Update then calls onComplete once the started video stops
 * playing.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PlayFab.ClientModels;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Video;

/// <summary>
/// Video play NT4
/// </summary>
public class VideoPlayerNT4 : MonoBehaviour
{
    public UnityEngine.UI.RawImage video;
    public AudioSource     audioSrc;
    public VideoClip       movieVC;
    public string          movieString;
    public VideoPlayer     videoPlayer;
    public CanvasGroup     grp;
    public VideoPlayerControls controls;
    public OnVideoPlayerComplete onComplete;
    public bool isStarted = false;
    public bool isGlitchLoop = false;
    /// <summary>
    /// Seconds since the last playback start, reset by each coroutine and advanced in Update while
    /// isStarted is set.
    /// </summary>
    private float timer = 0;

    // Use this for initialization
    void Start ()
    {
        grp.alpha = 0;
    }
    private void Update()
    {
        if (isStarted)
        {
            timer += Time.deltaTime;
            // Clearing isStarted first makes onComplete fire once; StopMovie also clears it, so a
            // manual stop does not trigger the callback, and a looping video does not trigger it
            // while it loops.
            if (!videoPlayer.isPlaying && onComplete != null)
            {
                isStarted = false;
                onComplete();
            }
        }
    }
    public void FadeIn(float delay = 0)
    {
        grp.DOKill();
        // From the current alpha, three yoyo loops of 0.05 s run 0→1, 1→0, 0→1, a 0.15 s flicker
        // ending visible; DOKill first stops any fade still running.
        grp.DOFade(1, 0.05f).SetLoops(3, DG.Tweening.LoopType.Yoyo).SetDelay(delay);
    }

    public void FadeOut()
    {
        grp.DOKill();
        grp.DOFade(0, 0.05f).SetLoops(3, DG.Tweening.LoopType.Yoyo);
    }

    /// <summary>
    /// Play the movie
    /// </summary>
    public void PlayMovie(VideoClip c = null)
    {
        StopMovie();
        if (c != null)
        {
            movieVC = c;
        }
        if (movieVC != null)
        {
            StartCoroutine(WaitVideo());
        }
    }
    /// <summary>
    /// Play the movie
    /// </summary>
    public void PlayMovie(string s = null)
    {
        StopMovie();
        if (s != null)
        {
            movieString = s;
        }
        if (movieString != null)
        {
            StartCoroutine(WaitVideoString());
        }
    }
    IEnumerator WaitVideoString()
    {
        videoPlayer.source = VideoSource.Url;
        if(isGlitchLoop)
            videoPlayer.isLooping = true;
        else
            videoPlayer.isLooping = false;
        
        videoPlayer.url = movieString;
        // The image stays black while preparing, then turns white so the texture shows without
        // tint.
        video.color = Color.black;
        videoPlayer.audioOutputMode = VideoAudioOutputMode.AudioSource;
        videoPlayer.EnableAudioTrack(0, true);
        videoPlayer.SetTargetAudioSource(0, audioSrc);
        videoPlayer.Prepare();
        WaitForSeconds waitTime = new WaitForSeconds(2);
        while (!videoPlayer.isPrepared)
        {
            // With no break here, the loop checks readiness every two seconds, so playback can
            // begin up to two seconds after preparation completes.
            yield return waitTime;
        }
        video.color = Color.white;
        video.texture = videoPlayer.texture;
        videoPlayer.Play();
        // Sends FinishTutorialLoading to the OS object and its children; DontRequireReceiver
        // avoids an error when none handle it, and only the URL path sends it.
        OS.GetInstance().BroadcastMessage("FinishTutorialLoading", SendMessageOptions.DontRequireReceiver);
        timer = 0;
        isStarted = true;
        FadeIn(0.2f);
    }
    IEnumerator WaitVideo()
    {
        videoPlayer.EnableAudioTrack(0, true);
        videoPlayer.SetTargetAudioSource(0, audioSrc);
        if (isGlitchLoop)
            videoPlayer.isLooping = true;
        else
            videoPlayer.isLooping = false;
        
        videoPlayer.source = VideoSource.VideoClip;
        videoPlayer.clip = movieVC;
        videoPlayer.Prepare();
        WaitForSeconds waitTime = new WaitForSeconds(2);
        while (!videoPlayer.isPrepared)
        {
            yield return waitTime;
            // The break allows a single two-second pause, after which the clip plays whether
            // prepared or not.
            break;
        }
        video.texture = videoPlayer.texture;
        videoPlayer.Play();
        timer = 0;
        isStarted = true;
        FadeIn(0.2f);
    }

    /// <summary>
    /// Play the movie
    /// </summary>
    public void PlayMovie(bool isMITM,bool isGlitchLoop, VideoClip m = null)
    {
        StopMovie();
        if (m != null)
        {
            movieVC = m;
            // Nothing plays when m is null; the call then only stops current playback.
            StartCoroutine(WaitVideo(true));
        }
    }
    IEnumerator WaitVideo(bool isMITM)
    {
        videoPlayer.EnableAudioTrack(0, true);
        videoPlayer.SetTargetAudioSource(0, audioSrc);
        if (isGlitchLoop)
            videoPlayer.isLooping = true;
        else
            videoPlayer.isLooping = false;

        videoPlayer.source = VideoSource.VideoClip;
        videoPlayer.clip = movieVC;
        videoPlayer.Prepare();
        WaitForSeconds waitTime = new WaitForSeconds(1);
        while (!videoPlayer.isPrepared)
        {
            yield return waitTime;
            break;
        }
        video.texture = videoPlayer.texture;
        videoPlayer.Play();
        timer = 0;
        isStarted = true;
        FadeIn(0.2f);
    }

    /// <summary>
    /// Stop movie
    /// </summary>
    public void StopMovie()
    {
        // movieString is compared with the empty string, so null also passes, and the player is
        // stopped unless the clip is null and the string is exactly empty.
        if (movieVC != null || movieString != string.Empty)
        {
            videoPlayer.Stop();
            audioSrc.Stop();
            isStarted = false;
        }
	}
}
