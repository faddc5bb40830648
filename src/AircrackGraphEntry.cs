/*
 * Draws one record marker in the graph. Hovering shows its address and vendor and asks the owning
 * graph to highlight entries with the same address; clicking opens the phone-remote app with these
 * details. Each fade and color change first kills the running tween on the same target, so quick
 * hover changes don't stack animations.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AircrackGraphEntry : MonoBehaviour
{
    public string mac;
    public string vendor;

    public AircrackGraph graph;
    public CanvasGroup grp;
    public CanvasGroup focus;
    public Pulse pulse;
    public RawImage marker;
    public Text info;
    public PhoneRemote remoteApp;

    public Color colorActive = Color.white;
    public Color colorNormal = Color.white;

    private void Start()
    {
        RefreshTheme(GameController.GetInstance().theme);

        // AircrackGraph sets mac and vendor right after Instantiate, and Start runs later, so the
        // label already has its values here.
        info.text = mac + "\n" + vendor;
        info.gameObject.SetActive(false);
    }

    public void OnMouseOver()
    {
        info.gameObject.SetActive(true);
        graph.ActivateMac(mac);
    }

    public void OnMouseLeave()
    {
        info.gameObject.SetActive(false);
        graph.ResetGraphState();
    }
    public void OnClick()
    {
        // The launched app is cast to PhoneRemote and given this entry's address and vendor.
        PhoneRemote p = AppManager.GetInstance().LaunchApp(remoteApp) as PhoneRemote;        
        p.SetInfo(mac, vendor);
    }
    public void FadeOut()
    {
        DOTween.Kill(grp, false);
        // Dims the marker to 0.2 alpha instead of hiding it, so non-matching entries stay faintly
        // visible.
        grp.DOFade(0.2f, 0.2f);
        info.gameObject.SetActive(false);
    }

    public void FadeIn()
    {
        DOTween.Kill(grp, false);
        grp.DOFade(1f, 0.2f);
    }
    public void Activate()
    {
        DOTween.Kill(marker, false);
        marker.DOColor(colorActive, 0.2f);

        DOTween.Kill(focus, false);
        focus.DOFade(1f, 0.2f);

        pulse.StartPulse();
    }
    public void Deactivate()
    {
        DOTween.Kill(marker, false);
        marker.DOColor(colorNormal, 0.2f);

        DOTween.Kill(focus, false);
        focus.DOFade(0f, 0.2f);

        pulse.StopPulse();
    }
    public void RefreshTheme(Theme t)
    {
        colorActive = t.successColor;
        colorNormal = t.baseColor;
        // The normal color is applied at once; colorActive is only used on the next Activate.
        marker.color = colorNormal;
    }
}
