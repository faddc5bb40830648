/*
 * A line that re-stretches between two moving RectTransforms each physics step and asks its drawer
 * to remove it once either endpoint is gone.
 */
using UnityEngine;

public class LineObjectDynamic : LineObject
{
    public RectTransform startPoint;

    public RectTransform endPoint;

    public float lineHeight;

    public LineDrawer drawer;

    private void FixedUpdate()
    {
        if (startPoint != null && endPoint != null)
        {
            // The endpoints' anchored positions are used directly as the line's start and
            // direction, with the same pivot and rotation math as LineDrawer.DrawLine.
            Vector2 a = startPoint.anchoredPosition;
            Vector2 b = endPoint.anchoredPosition;
            var distance = b - a;
            var go = gameObject;
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(distance.magnitude, lineHeight);
            go.GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
            go.GetComponent<RectTransform>().anchoredPosition = a;
            float angle = Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;
            go.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, angle);
        }
        else if (drawer != null) {
            // The object name matches the dictionary key set by DrawDynamicLine, which lets the
            // drawer find and kill this line.
            drawer.RemoveLine(gameObject.name);
        }
    }
}
