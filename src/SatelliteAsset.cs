/*
 * A map asset that reacts to 2D collisions. While it is enabled and not yet clicked, a contact
 * shows a pulse and plays a sound. A click during contact asks SatelliteView for a snapshot of the
 * asset's MAC or Ip value type, and further clicks do nothing until ResetClick. EnableAsset and
 * DisableAsset switch the colours and scale the area to 0.3 or to zero.
 */
using UnityEngine;
using DG.Tweening;

public class SatelliteAsset : MonoBehaviour
{
    public ValuesGenerated values;

    public Transform area;
    public SpriteRenderer icon;
    public Pulse pulse;
    public bool isColliding;
    public bool clicked;
    public Color colorActive;
    public Color colorDisabled;
    public bool isEnabled;
    public bool toActivate;
    public AudioSource audioSrc;
    public string type;

    public enum ValuesGenerated {MAC,Ip}

    void Start()
    {

        if(!isEnabled)
        {
            DisableAsset();
        }
        else
        {
            EnableAsset();
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(isEnabled && !clicked)
        {
            isColliding = true;
            pulse.Show();
            audioSrc.Play();
        }
 
    }

    void OnCollisionStay2D(Collision2D coll)
    {
        // The stay handler covers a contact that began while the asset was disabled or clicked.
        // isColliding keeps the pulse and sound from replaying every frame.
        if(isEnabled && !isColliding && !clicked)
        {
            isColliding = true;
            pulse.Show();
            audioSrc.Play();
        }
    }

     void OnCollisionExit2D(Collision2D coll)
    {
        // Any exit clears the contact state, even if another collider is still touching.
        Reset();
    }

    void OnMouseUpAsButton()
    {   
        if(ARController.GetInstance().isInteractable && isColliding && !clicked)
        {
            pulse.Hide();
            // values.ToString gives the enum name "MAC" or "Ip", the exact strings
            // GeneralSnapshotRow switches on.
            SatelliteView.GetInstance().TakeSnapshot(values.ToString());
            clicked = true;
            AnalyticsController.GetInstance().TrackPageView("App/SatelliteView/Billboard");
         audioSrc.Stop();
        }
    }

    public void Reset()
    {
        pulse.Hide();
        isColliding = false;
        audioSrc.Stop();
    }

    public void ResetClick()
    {
        clicked = false;
    }

    public void EnableAsset()
    {
        isEnabled = true;
        if(icon != null)
        {
            icon.color = colorActive;
        }
        area.localScale = new Vector3(0.3f,0.3f,0.3f);
        GetComponent<SpriteRenderer>().color = colorActive;
    }

    public void DisableAsset()
    {
        Reset();
        isEnabled = false;
        if(icon != null)
        {
            icon.color = colorDisabled;
        }
        // A zero-scale area effectively removes the detection area while the asset is disabled.
        area.localScale = Vector3.zero;
        GetComponent<SpriteRenderer>().color = colorDisabled;
    }

    public void SetValue(string value)
    {
        // Any string other than "MAC" or "Ip" leaves values unchanged.
        if(value == "MAC")
        {
            values = ValuesGenerated.MAC;
        }
        else if(value == "Ip")
        {
            values = ValuesGenerated.Ip;
        }
    }
    
}
