/*
 * Controls the faction war screen shown over the rotating Earth. ShowFactionWar fades the screen
 * in, stops the Earth's auto animation and zooms and glitches the camera. It also builds the
 * inventory on first use and turns the Earth toward the selected stronghold. HideFactionWar hides
 * the screen without a fade, restarts the Earth animation and resets the zoom. SetStronghold
 * records the picked stronghold and flashes the attack button.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using PlayFab.ClientModels;
using System.Collections.Generic;
using UnityEngine;

public class FactionWar : Singleton<FactionWar>
{
    [SerializeField]
    CanvasGroup grp;
    [SerializeField]
    CanvasGroup attackBtnGrp;
    public Earth earthRef;
    public Transform earthContainer;
    [SerializeField]
    List<StrongHold> strongholds = new List<StrongHold>();
    public List<CatalogItem> debuffCatalog = new List<CatalogItem>();
    public List<ProfileItem> banItems = new List<ProfileItem>();
    public StrongHold currentStronghold;

    public float timeRemainingUntilNextUpdate;

    public List<StrongHold> GetStrongHolds()
    {
        return strongholds;
    }

    private void LoadDropTables()
    {
        // On success, items from the "Debuf" catalog are appended to debuffCatalog; errors are
        // only logged.
        PlayFabController.GetInstance().GetCatalog(
            "Debuf",
            OnDebuffCatalogSuccess,
            OnError);
    }


    public void OnDebuffCatalogSuccess(List<CatalogItem> catalog)
    {
        foreach (CatalogItem item in catalog)
        {
                debuffCatalog.Add(item);
        }
    }

    public void ShowFactionWar()
    {
        grp.DOFade(1, 0.5f);
        grp.interactable = true;
        grp.blocksRaycasts = true;
        earthRef.autoAnim = false;
        CameraController.GetInstance().ZoomAt(91);
        CameraController.GetInstance().Glitch();
        if (!FactionInventory.Instance.hasIntantiatedItems)
        {
            FactionInventory.Instance.GetInventory();
        }
        if (currentStronghold != null)
        {
            SetEarthCoordinates(currentStronghold);
        }
    }


    public void HideFactionWar()
    {
        grp.alpha = 0;
        grp.interactable = false;
        grp.blocksRaycasts = false;
        earthRef.StartAutoAnim();
        // Stops any running attack-button tween so it does not keep flashing while the screen is
        // hidden.
        attackBtnGrp.DOKill();
        CameraController.GetInstance().ResetZoom();
    }

    public void SetStronghold(StrongHold s)
    {
        if (currentStronghold != s)
        {
            currentStronghold = s;
            attackBtnGrp.DOKill();
            attackBtnGrp.DOFade(1, 0.2f);
        }
        else
        {
            Debug.Log("Already There");
        }
        // This runs on every call, so picking the same stronghold again still flashes the attack
        // button. The three yoyo legs end at full opacity.
        attackBtnGrp.DOFade(1, 0.2f).SetLoops(3, LoopType.Yoyo);
    }

    public void SetEarthCoordinates(StrongHold s)
    {
        // The stronghold's coordinates are used as local Euler angles, and the Earth rotates to
        // them over 2 seconds.
        earthRef.transform.DOLocalRotate(s.GetCoordinates(), 2);
    }

    private void OnError(string e)
    {
        Debug.LogError(e);
    }
}
