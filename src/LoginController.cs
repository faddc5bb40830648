/*
 * Shows and hides the login screen. FadeIn picks the logo for the client build, fades the group in
 * and brings up the login form, FadeOut fades both forms and the group away and plays a sound, and
 * ShowLogin and ShowRegister swap between the two forms.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using RestSharp;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class LoginController : MonoBehaviour {

  private static LoginController instance;

  public CanvasGroup grp;

  public AuthLoginForm loginForm;
  public AuthRegisterForm registerForm;

  public GameObject gameLogo;
  public GameObject demoLogo;
  public GameObject brandLogo;

  public AudioSource audioSrc;

  public Text osVersion;

  public static LoginController GetInstance() {
    return instance;
  }

  void Start() {
    instance = this;

    gameLogo.SetActive(true);
    demoLogo.SetActive(false);
    brandLogo.SetActive(false);
    grp.alpha = 0f;
  }

  public void FadeIn(float delay = 0f) {
    // Only the TelveLor and Demo builds replace the game logo; any other build keeps the logo
    // Start enabled.
    if(GameController.GetInstance().clientBuild == GameController.ClientBuild.TelveLor) {
      gameLogo.SetActive(false);
      brandLogo.SetActive(true);
    }

    if(GameController.GetInstance().clientBuild == GameController.ClientBuild.Demo) {
      gameLogo.SetActive(false);
      demoLogo.SetActive(true);
    }

    grp.DOKill();
    grp.DOFade(1f, 0.5f);
    loginForm.FadeIn(delay);
    // Input is enabled at once rather than after the 0.5 s fade, and FadeOut likewise disables it
    // at once.
    grp.interactable = true;
    grp.blocksRaycasts = true;
  }

  public void FadeOut() {
    loginForm.FadeOut();
    registerForm.FadeOut();
    grp.DOKill();
    grp.DOFade(0f, 0.5f);
    grp.interactable = false;
    grp.blocksRaycasts = false;
    audioSrc.Play();
  }

  public void OnFadeOutComplete() {
    gameObject.SetActive(false);
  }

  public void ShowLogin() {
    registerForm.FadeOut();
    loginForm.FadeIn(0f);
  }

  public void ShowRegister() {
    loginForm.FadeOut();
    registerForm.FadeIn(0f);
  }

}
