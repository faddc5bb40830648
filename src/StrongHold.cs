using motion;
using SimpleJSON;
using UnityEngine;

public class StrongHold : MonoBehaviour
{
    [SerializeField]
    Vector3 coordinates;
    public float mainLife;
    public float firewallLife;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Selection entry point. FactionWar treats a repeat of the same stronghold as a pulse only.
    /// </summary>
    public void SetCurrentStrongHold()
    {
        FactionWar.Instance.SetStronghold(this);
    }

    /// <summary>
    /// Local Euler rotation the globe is turned to when this stronghold is shown.
    /// </summary>
    public Vector3 GetCoordinates()
    {
        return coordinates;
    }
}
