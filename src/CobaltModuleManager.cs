/*
 * Component with empty Start and Update; it holds no state.
 */
using UnityEngine;
using UnityEngine.UI;

public class CobaltModuleManager : MonoBehaviour
{
	void Start () 
	{
		
	}

	void Update () 
	{
		
	}
    
}
