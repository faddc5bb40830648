using UnityEngine;

public class SatelliteSnapshot : MonoBehaviour
{
    public int round;
    public string targetUser;
    public string targetAdress;
    /// <summary>
    /// Empty here, so subclasses supply the snapshot for the given round.
    /// </summary>
    public virtual void GenerateSnapshot(int nmbRound, string value)
    {        
        
    }
    public int maxRound = 3;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
