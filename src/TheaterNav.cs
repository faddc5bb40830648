/*
 * Shows a theatre navigation fader with a glitch-in, and hides it.
 */
using UnityEngine;
using DG.Tweening;

public class TheaterNav : MonoBehaviour
{
    public CanvasFader fader;

    public void Show()
    {
        fader.GlitchIn(0);
    }

    public void Hide()
    {
        fader.Hide();
    }
}
