using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds hardware entries. Its theme refresh changes nothing.
/// </summary>
public class HardwareManager : MonoBehaviour
{
    public List<HydraHardware> hydraHardwares = new List<HydraHardware>();
    // Use this for initialization
    void Start()
    {

    }
    
    // Update is called once per frame
    void Update()
    {

    }
    public void RefreshTheme(Theme t)
    {
        
    }
}
