/*
 * Vertical scroll control whose value, clamped to minValue..maxValue, comes from the wheel,
 * PageUp/PageDown or handle dragging and is turned each frame into the handle's position. Input is
 * read only while isScrollable is set and the OS desktop is visible.
 */
using UnityEngine;
using DG.Tweening;

public class TerminalScrollbar : MonoBehaviour
{
    public float value;
    public float minValue;
    public float maxValue = 100f;
    public float step = 1f;
    
    public RectTransform handle;
    
    public float percent;

    private float startValue;
    private float startY;
    private float stepHeight;
    private float barHeight;
    
    public bool isScrollable;
    
    private Vector2 handlePos = new Vector2(0f, 0f);

    public bool isCobalt;
    
    void Start ()
    {
        Vector3[] v = new Vector3[4];
        GetComponent<RectTransform>().GetLocalCorners(v);
        barHeight = -1f*v[0].y + v[1].y;
        
        // Handle travel per unit of value, e.g. a 400-high bar, a 40-high handle and a range of
        // 0..100 give 3.6.
        stepHeight = (barHeight - handle.sizeDelta.y) / (maxValue - minValue);
    }
    
    void Update ()
    {
        if (isScrollable && OS.GetInstance().desktop.isVisible) {
            // isCobalt blocks only the wheel; the page keys still scroll, once per frame while
            // held.
            if (Input.GetAxis("Mouse ScrollWheel") > 0 && !isCobalt || Input.GetKey(KeyCode.PageUp))
            {
                value += step;
                if (value > maxValue) value = maxValue;
            }

            if (Input.GetAxis("Mouse ScrollWheel") < 0 && !isCobalt || Input.GetKey(KeyCode.PageDown))
            {
                value -= step;
                if (value < minValue) value = minValue;
            }

            // With the example sizes, value 0 puts the handle at -180 and value 100 at 180.
            handlePos.y = -1*barHeight / 2 + handle.sizeDelta.y/2 + value * stepHeight;
            handle.anchoredPosition = handlePos;
            
            percent = value / 100f;	
        }
    }

    public void OnDragStart()
    {
        startY = Input.mousePosition.y;
        startValue = value;
    }
    
    public void OnDragEnd()
    {
    }
    
    public void OnDrag()
    {
        // Needs OnDragStart first; e.g. with stepHeight 3.6, range 100 and step 1, a 100-pixel
        // drag adds 3.6.
        value = startValue + (stepHeight*(Input.mousePosition.y-startY)/((maxValue-minValue)/step));
        if (value < minValue) value = minValue;
        if (value > maxValue) value = maxValue;
    }
}
