/*
 * Launch button for a phone app. ActivatePhone stores a MAC and vendor string, fades the group in,
 * makes it clickable and sets cracked. OnClick launches the app and passes both values through
 * SetInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PhoneLauncher : MonoBehaviour
{
    public CanvasGroup grp;
    public PhoneRemote phoneApp;
    public bool cracked;

    private string mac;
    private string vendor;

    public void ActivatePhone(string m, string v)
    {
        mac = m;
        vendor = v;

        DOTween.Kill(grp);
        grp.DOFade(1, 0.2f);

        grp.interactable = true;
        grp.blocksRaycasts = true;

        cracked = true;
    }

    public void OnMouseOver()
    {
        
    }

    public void OnMouseLeave()
    {
        
    }


    public void OnClick()
    {
        PhoneRemote p = AppManager.GetInstance().LaunchApp(phoneApp) as PhoneRemote;
        p.SetInfo(mac, vendor);
            
    }
}
