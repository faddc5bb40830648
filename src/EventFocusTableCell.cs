using UnityEngine;

public class EventFocusTableCell : UnityEngine.EventSystems.EventTrigger
{
    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Empty override skips the base call, so no PointerDown trigger entries run.
    /// </summary>
    public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData data)
    {
    }
}
