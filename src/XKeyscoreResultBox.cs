/*
 * Result popup for a forensic analysis. SetFail, SetPartial and SetSuccess each record a status,
 * set a fixed title and message, put the uppercased msg on the button, colour the icon and title,
 * and play the error or success clip. RefreshTheme takes the error and base colours from a Theme
 * and reapplies them for the current status.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class XKeyscoreResultBox : MonoBehaviour
{
  public CanvasFader fader;
  public Image icon;
  public Text title;
  public Text message;
  public Text btn;

  public AudioSource audioSrc;
  public AudioClip errorAudio;
  public AudioClip successAudio;


  /// <summary>
  /// Starts as "failed" with both colours white, so a result set before RefreshTheme has run shows
  /// in white.
  /// </summary>
  string status = "failed";
  Color errorColor = Color.white;
  Color successColor = Color.white;

  public void Show()
  {
    fader.GlitchIn(0f);
  }

  public void Hide()
  {
    fader.GlitchOut(0f);
  }

  public void SetFail(string msg)
  {
    status = "failed";
    ApplyColor(errorColor);

    title.text = "NO RELATIONS DETECTED";
    message.text = "Forensic Analysis could not find any direct relations between the Entities and the Pattern Analysis.";
    btn.text = msg.ToUpper();

    audioSrc.clip = errorAudio;
    audioSrc.Play();
  }

  public void SetPartial(string msg)
  {
    status = "partial";
    // A partial result is always white and uses the error clip; RefreshTheme recolours only the
    // failed and success states.
    ApplyColor(Color.white);

    audioSrc.clip = errorAudio;
    audioSrc.Play();

    title.text = "PARTIAL RELATIONS DETECTED";
    message.text = "Forensic analysis detected a partial relation between the Entities, you should try to run the analysis in combination with another Entity.";
    btn.text = msg.ToUpper();
  }

  /// <summary>
  /// Plays the success clip alone, leaving the status, colours and texts unchanged.
  /// </summary>
  public void PlaySuccessAudio()
  {
    audioSrc.clip = successAudio;
    audioSrc.Play();
  }

  public void SetSuccess(string msg)
  {
    status = "success";
    ApplyColor(successColor);
    audioSrc.clip = successAudio;
    audioSrc.Play();

    btn.text = msg.ToUpper();
    title.text = "FORENSIC ANALYSIS SUCESSFUL";
    message.text = "Forensic analysis successfuly found relations. Your Graph have been updated with new nodes to explore.";
  }

  public void RefreshTheme(Theme t)
  {
    errorColor = t.errorColor;
    successColor = t.baseColor;

    if (status == "failed")
    {
      ApplyColor(errorColor);
    }
    if (status == "success")
    {
      ApplyColor(successColor);
    }
  }


  void ApplyColor(Color c)
  {
    icon.color = c;
    title.color = c;
  }
}
