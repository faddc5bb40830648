/*
 * Camera variant of SatelliteAsset whose Start calls EnableCam or DisableCam. These set the same
 * state as EnableAsset and DisableAsset, but they always recolour icon.
 */
using UnityEngine;
using DG.Tweening;

public class SatelliteCam : SatelliteAsset
{

    /// <summary>
    /// Unity invokes this Start for the component, in place of the base class's private Start.
    /// </summary>
    void Start()
    {

        if(!isEnabled)
        {
            DisableCam();
        }
        else
        {
            EnableCam();
        }
    }

    public void EnableCam()
    {
        isEnabled = true;
        icon.color = colorActive;
        area.localScale = new Vector3(0.3f,0.3f,0.3f);
        GetComponent<SpriteRenderer>().color = colorActive;
    }

    public void DisableCam()
    {
        Reset();
        isEnabled = false;
        icon.color = colorDisabled;
        area.localScale = Vector3.zero;
        GetComponent<SpriteRenderer>().color = colorDisabled;
    }
}
