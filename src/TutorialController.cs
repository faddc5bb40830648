/*
 * Runs a full-screen overlay that plays tutorial and other videos. Each Play method fades the
 * overlay in and starts a LoadVideo coroutine, which waits half a second, shows the loader, waits
 * 2.5 more seconds and then calls PlayVideo. PlayVideo hands the clip or URL to videoPlayerRef
 * with OnVideoComplete as its finish callback. That callback goes through SkipTutorial, which
 * stops playback, closes the overlay and brings the music back. The pending coroutine is kept in
 * delayedCall so FadeOut can cancel a load that has not reached playback, and MissionGlobe is made
 * non-interactive while the overlay is open.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class TutorialController : MonoBehaviour {

    private static TutorialController instance;

    public CanvasGroup grp;
    public VideoPlayer vPlayer;
    public VideoPlayerNT4 videoPlayerRef;
    public VideoPlayerLoader loader;
    public List<VideoClip> tutorialVideos;
    public List<VideoClip> otherVideos;
    public CanvasGroup container;
    public Transform inner;
    public AudioSource audioSrc;
    public CanvasGroup playBtn;
    private VideoClip movie;
    private string movieUrl;
    private bool tutorialCompleted;
    private IEnumerator delayedCall;

    public static TutorialController GetInstance()
    {
        return instance;
    }

    // Use this for initialization
    void Start () {
        // Starts fully hidden and click-through, with the inner panel at 0.9 scale so FadeIn can
        // grow it to 1.
        instance = this;

        grp.alpha = 0;
        grp.interactable = false;
        grp.blocksRaycasts = false;

        container.alpha = 0;

        inner.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }

    public void FadeIn() {
        MissionGlobe.GetInstance().interactable = false;

        grp.DOKill();
        grp.DOFade(1f, 0.2f);
        grp.interactable = true;
        grp.blocksRaycasts = true;

        container.DOKill();
        // Starting from alpha 0, three 0.05 s yoyo loops go up, down and up again. After the 0.4 s
        // delay, the container flickers for 0.15 s and ends fully visible.
        container.DOFade(1f, 0.05f).SetLoops(3, LoopType.Yoyo).SetDelay(0.4f);

        inner.DOKill();
        // The scale-in starts at 0.5 s, near the end of the flicker, and overshoots slightly with
        // OutBack.
        inner.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).SetDelay(0.5f);

        audioSrc.Play();
    }

    public void FadeOut() {
        grp.DOKill();
        // Input is cut off at once, while the group fade waits 0.5 s so the container flicker and
        // panel shrink play first.
        grp.DOFade(0f, 0.2f).SetDelay(0.5f);
        grp.interactable = false;
        grp.blocksRaycasts = false;

        container.DOKill();
        // Starting from alpha 1, the three yoyo loops go down, up and down, ending hidden after
        // 0.15 s.
        container.DOFade(0f, 0.05f).SetLoops(3, LoopType.Yoyo).SetDelay(0.2f);

        inner.DOKill();
        inner.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.2f).SetEase(Ease.InBack);

        // Stopping the stored coroutine keeps a load that is still in its 3-second wait from
        // starting playback after the overlay has closed.
        if (delayedCall != null) {
            StopCoroutine(delayedCall);
            delayedCall = null;
        }

        audioSrc.Play();

        MissionGlobe.GetInstance().interactable = true;
    }

    public void ShowBtn() {
        playBtn.DOKill();
        playBtn.DOFade(1f, 0.2f);
        playBtn.interactable = true;
        playBtn.blocksRaycasts = true;
    }

    public void HideBtn() {
        playBtn.DOKill();
        playBtn.DOFade(0f, 0.2f);
        playBtn.interactable = false;
        playBtn.blocksRaycasts = false;
    }

    public void PlayTutorial(int i) {
        // An index already marked complete is ignored. Otherwise it is marked and saved
        // immediately, before the video loads, so closing early still counts. i must be a valid
        // index into tutorialVideos.
        if (!PlayerController.GetInstance().IsCompletedTutorial(i)) {
            FadeIn();
            delayedCall = LoadVideo(tutorialVideos[i]);
            StartCoroutine(delayedCall);
            PlayerController.GetInstance().SetCompletedTutorial(i);
            PlayerController.GetInstance().Save();
        }
    }

    public void PlayOther(int i) {
        FadeIn();
        // i indexes otherVideos, and no completion state is checked or recorded.
        delayedCall = LoadVideo(otherVideos[i]);
        StartCoroutine(delayedCall);
    }

    public void PlayMovie(VideoClip t) {
        FadeIn();
        delayedCall = LoadVideo(t);
        StartCoroutine(delayedCall);
    }

    public void PlayMovie(string str) {
        FadeIn();
        delayedCall = LoadVideo(str);
        StartCoroutine(delayedCall);
    }

    public void SkipTutorial() {
        videoPlayerRef.StopMovie();
        videoPlayerRef.FadeOut();
        FadeOut();
        HideBtn();
        AudioController.GetInstance().FadeInMusic();
        // Only movie is cleared; movieUrl keeps the last URL, and PlayVideo prefers a clip
        // whenever one is set.
        movie = null;
    }

    public IEnumerator LoadVideo(VideoClip m) {
        // PlayVideo is reached 3 seconds after the call: 0.5 s before the loader appears, then 2.5
        // s with the loader showing.
        yield return new WaitForSeconds(0.5f);
        loader.FadeIn(0.5f);
        yield return new WaitForSeconds(2.5f);
        movie = m;
        loader.FadeOut();
        PlayVideo();
    }

    public IEnumerator LoadVideo(string str) {
        yield return new WaitForSeconds(0.5f);
        loader.FadeIn(0.5f);
        yield return new WaitForSeconds(2.5f);
        // Unlike the clip variant, this one does not fade the loader out; FinishTutorialLoading
        // does that when called.
        movieUrl = str;
        PlayVideo();
    }

    public void PlayVideo() {
        // A clip takes precedence over a URL. With neither set, the call does nothing.
        if (movie != null) {
            // Registering OnVideoComplete on each play makes the end of playback close the overlay
            // through SkipTutorial.
            videoPlayerRef.onComplete = OnVideoComplete;
            videoPlayerRef.PlayMovie(movie);
            AudioController.GetInstance().FadeOutMusic();
            HideBtn();
        } else if(movieUrl != null) {
            videoPlayerRef.onComplete = OnVideoComplete;
            videoPlayerRef.PlayMovie(movieUrl);
            AudioController.GetInstance().FadeOutMusic();
            HideBtn();
        }
    }

    public void FinishTutorialLoading() {
        loader.FadeOut();
    }

    public void OnVideoComplete() {
        SkipTutorial();
    }

    public void RefreshTheme(Theme t) {
        // Requires a RawImage on the container object, which is looked up again on every theme
        // refresh.
        container.GetComponent<RawImage>().color = t.windowColor;
    }
}
