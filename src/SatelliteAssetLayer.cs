/*
 * A named layer of assets, shown or hidden by activating or deactivating its GameObject.
 */
using UnityEngine;

public class SatelliteAssetLayer : MonoBehaviour
{
    public string title;

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
