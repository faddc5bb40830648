/*
 * Runs a timed boot and shutdown screen. PlayIntro glitches the camera, shows the intro text,
 * grows a line and starts the audio and then the logo; the logo's finished tween leads either to a
 * first-run message or straight to a fade that hands control to GameController.BootOS. PlayOutro
 * reuses the same text, line and audio, and its line tween ends by quitting the game. Start must
 * run first because it caches the CanvasGroup, hides the logo and message, and reads the saved
 * first-run flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class IntroController : MonoBehaviour {

  /// <summary>
  /// Set in Start, so GetInstance returns null until this component has started.
  /// </summary>
  private static IntroController instance;

  public Text txt;
  public RectTransform caret;
  public string introText = "Booting System";
  public string outroText = "Closing root access";
  private Vector2 caretPos = new Vector2(0f, 2f);

  public Transform bg;
  public Transform line;
  public Transform logo;

  private CanvasGroup grp;

  public AudioSource audioSrc;
  public AudioClip audioIntro;
  public AudioClip audioMessage;

  public Transform introMessage;
  public bool isMessagePlayed;

  public static IntroController GetInstance() {
    return instance;
  }

  void Start() {
    instance = this;

    line.localScale = new Vector3(0f, 1f, 1f);
    grp = GetComponent<CanvasGroup>();
    grp.alpha = 0f;
    logo.gameObject.SetActive(false);
    introMessage.gameObject.SetActive(false);

    // The flag is written on the first run but isMessagePlayed stays false for that session, so
    // the message plays in that first session and is skipped in later ones.
    if(PlayerPrefs.GetInt("IntroMessagePlayed") == 1) {
      isMessagePlayed = true;
    } else {
      PlayerPrefs.SetInt("IntroMessagePlayed", 1);
    }
  }

  public void PlayIntro() {
    CameraController.GetInstance().Glitch();
    txt.text = introText;
    caretPos.x = 210f;
    caret.anchoredPosition = caretPos;
    grp.alpha = 1f;
    line.DOKill();
    // Counting from the call, the line grows from 1.5 s to 3.5 s and audio starts at 2 s. The logo
    // appears at 3.5 s and finishes its 4 s scale at 7.5 s, which calls IntroComplete.
    line.DOScale(Vector3.one, 2f).SetEase(Ease.InOutQuint).SetDelay(1.5f);
    StartCoroutine(PlayAudio());
    StartCoroutine(PlayLogo());
  }

  public void PlayOutro() {
    CameraController.GetInstance().Glitch();
    txt.text = outroText;
    caretPos.x = 170f;
    caret.anchoredPosition = caretPos;
    grp.alpha = 1f;
    logo.gameObject.SetActive(false);
    bg.gameObject.SetActive(true);
    // Reset to zero width because a previous intro leaves the line at full scale, and the tween
    // would otherwise have nothing to grow.
    line.localScale = new Vector3(0f, 1f, 1f);
    line.DOKill();
    line.DOScale(Vector3.one, 2f).SetEase(Ease.InOutQuint).SetDelay(1.5f).OnComplete(OutroComplete);
    StartCoroutine(PlayAudio());
  }

  public IEnumerator PlayAudio() {
    yield return new WaitForSeconds(2f);
    audioSrc.clip = audioIntro;
    audioSrc.Play();
  }

  public IEnumerator PlayLogo() {
    yield return new WaitForSeconds(3.5f);
    bg.gameObject.SetActive(false);
    logo.gameObject.SetActive(true);
    CameraController.GetInstance().Glitch();
    logo.DOKill();
    logo.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 4f).SetEase(Ease.OutQuad).OnComplete(IntroComplete);
  }

  public void IntroComplete() {
    if(isMessagePlayed) {
      FadeOut();
    } else {
      CameraController.GetInstance().Glitch();
      logo.gameObject.SetActive(false);
      PlayIntroMessage();
    }
  }

  public void PlayIntroMessage() {
    introMessage.gameObject.SetActive(true);
    introMessage.DOKill();
    // After 12 s of slow growth the message hands off to FadeOut, the same exit a returning player
    // reaches directly.
    introMessage.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 12f).OnComplete(FadeOut);
    audioSrc.clip = audioMessage;
    audioSrc.Play();
  }

  public void FadeOut() {
    grp.DOKill();
    grp.DOFade(0f, 0.2f).OnComplete(Boot);
  }

  public void OutroComplete() {
    CameraController.GetInstance().Glitch();
    GameController.GetInstance().QuitGame();
  }

  public void Boot() {
    logo.gameObject.SetActive(false);
    introMessage.gameObject.SetActive(false);
    GameController.GetInstance().BootOS();
  }

}
