/*
 * Terminal line that fades in with a sound, can be highlighted in the theme color, and follows the
 * player's terminal font size. Theme changes also rewrite embedded hex color codes in its text
 * from the previous base color to the new one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TerminalLogEntry : MonoBehaviour
{
	public CanvasGroup grp;
    public CanvasGroup highlight;
    public Text msg;
    public bool isHighlight;
    
    public Color colorHighlight = Color.white;
    public Color colorError = Color.white;

	public int fontSize = 24;
	
	public AudioSource audioSrc;

	public string oldColour = string.Empty;

	void Start ()
	{
		RefreshTheme(GameController.GetInstance().theme);
		SetTerminalFontSize(PlayerController.GetInstance().settings.GetTerminalFontSize());
        grp.alpha = 0f;
        highlight.alpha = 0f;
		// Recorded after the Start call to RefreshTheme, so that first call never rewrites the
		// text.
		oldColour = ColorToHex.GetHex(GameController.GetInstance().theme.baseColor);
	}
    
	public void FadeIn()
    {
        DOTween.Kill(grp);
		grp.DOFade(1f, 0.2f).SetDelay(0.1f);
		audioSrc.Play();
    }
    
    public void SetMessage(string m)
    {
        msg.text = m;
    }
    
    public void Highlight()
    {
        isHighlight = true;
        DOTween.Kill(highlight);
        highlight.DOFade(1f, 0.4f);
        msg.color = colorHighlight;
    }

    public virtual void RefreshTheme(Theme t)
    {
        string newColour = ColorToHex.GetHex(t.baseColor);
        colorHighlight = t.baseColor;
        if (isHighlight) {
            msg.color = colorHighlight;
        }
		// Needs the old hex preceded by #; then every occurrence is swapped and the new hex is
		// tracked for next time.
		if (!string.IsNullOrEmpty(oldColour) && msg != null && msg.text.Contains("#" + oldColour))
        {
            msg.text = msg.text.Replace(oldColour, newColour);
            oldColour = newColour;
        }
    }

	public virtual void SetTerminalFontSize(int size)
	{
		if (msg != null) {
			msg.fontSize = size;
		}
	}
}
