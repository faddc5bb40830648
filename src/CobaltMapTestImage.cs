/*
 * Drags a map image while the left mouse button is held and keeps it within bounds computed once
 * at Start. GetMoving reports whether the button was held on the last Update.
 */
using UnityEngine;

public class CobaltMapTestImage : MonoBehaviour
{
    private float minX;
    private float maxX;
    private float minY;
    private float maxY;
    private RectTransform bg;   
    private bool moving;
    public RectTransform imageTransform;
    bool isMoving = true;

    
    public float scrollSpeed = 0.1f;
    public float offset = 10f;

    void Start()
    {
        bg = GetComponent<RectTransform>();

        // Each bound is the gap between matching edges of the two rects, e.g. bg xMin -500 and
        // image xMin -300 give minX -200.
        minX = bg.rect.xMin - imageTransform.rect.xMin;
        maxX = bg.rect.xMax - imageTransform.rect.xMax;
        minY = bg.rect.yMin - imageTransform.rect.yMin;
        maxY = bg.rect.yMax - imageTransform.rect.yMax;
    }

    // Update is called once per frame
    void Update()
    {

        if(Input.GetMouseButton(0) && isMoving)
        {

            moving = true;
            Vector2 movement = new Vector2(Input.mousePosition.x , Input.mousePosition.y);
            // Translate works in the object's own axes and is scaled by scrollSpeed and frame
            // time; the next line clamps localPosition to the Start bounds and sets z to 0.
            transform.Translate( movement.x * scrollSpeed * Time.deltaTime, movement.y * scrollSpeed * Time.deltaTime, 0);

            transform.localPosition = new Vector3(Mathf.Clamp(transform.localPosition.x, minX, maxX), Mathf.Clamp(transform.localPosition.y, minY, maxY), 0);

        }
        else
        {
            moving = false;
        }
    }

    public void Move()
    {
        isMoving = true;
    }

    public void SetScrollSpeed(float speed)
    {
        scrollSpeed = speed;
    }

    public bool GetMoving()
    {
        return moving;
    }
}
