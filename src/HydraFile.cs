using UnityEngine;

/// <summary>
/// Empty component. FoldersManager keeps a serialized field of this type.
/// </summary>
public class HydraFile : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
