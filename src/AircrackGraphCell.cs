/*
 * Tags a grid cell with the "Day-hour" id that AircrackGraph matches records against.
 */
using UnityEngine;
using UnityEngine.UI;

public class AircrackGraphCell : MonoBehaviour
{
    public string id;
}
