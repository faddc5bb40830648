/*
 * Keeps one static alert level shared by every instance; AugmentAlert and DecreaseAlert move it by
 * a given amount against serialized bounds, and Start publishes the component for GetInstance.
 */
using UnityEngine;

public class AlertController : MonoBehaviour
{
    static AlertController instance;

    [SerializeField]
    float maxAlertLevel;

    [SerializeField]
    float minimumAlertLevel;

    public static float currentAlertLevel;

    private void Start()
    {
        instance = this;
    }

    public static AlertController GetInstance()
    {
        return instance;
    }

    private void Update()
    {

    }

    public void AugmentAlert(float val)
    {
        if(currentAlertLevel < maxAlertLevel)
        {
            // The whole amount is added while the level is below max, so it can pass max: 9 + 5
            // with max 10 gives 14.
            currentAlertLevel += val;
        } else if(currentAlertLevel >= maxAlertLevel)
        {
            OnAlert();
        }

    }

    public void DecreaseAlert(float val)
    {
        if(currentAlertLevel > minimumAlertLevel)
        {
            currentAlertLevel -= val;
        } else if(currentAlertLevel >= maxAlertLevel)
        {
            OnAlert();
        }
    }

    void OnAlert()
    {

    }
}
