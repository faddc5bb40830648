/*
 * Draws named UI line segments under this object and keeps them in a dictionary so that drawing
 * with a name again reuses that line. Fixed lines are sized and rotated once between two points.
 * Dynamic lines get their endpoints and then follow them on their own. The class also converts
 * world positions into screen-centred coordinates and recolours all tracked lines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LineDrawer : MonoBehaviour
{
    public GameObject line;

    public GameObject newDynamicLine;

    public float lineHeight = 8f;

    public Color defaultColor = Color.white;

    private Dictionary<string, GameObject> lines = new Dictionary<string, GameObject>();

    public float offsetY = 20;

    public GameObject DrawDynamicLine(string name, RectTransform a, RectTransform b)
    {
        var go = null as GameObject;
        // A known name reuses its existing object, so repeated calls move or update one line
        // instead of creating duplicates.
        if (LineExists(name))
        {
            go = lines[name];
        }
        else
        {
            go = Instantiate(newDynamicLine);
            go.name = name;
            go.transform.SetParent(transform, false);

        }
        var line = go.GetComponent<LineObjectDynamic>();

        line.startPoint = a;
        line.endPoint = b;
        line.lineHeight = lineHeight;
        line.drawer = this;

        go.GetComponent<RawImage>().color = defaultColor;

        lines[name] = go;
        return go;
    }

    public GameObject DrawLine(string name, Vector2 a, Vector2 b, string intersect = "")
    {
        var go = null as GameObject;
        // Both ends shift down by the same offsetY, so the length and angle stay the same.
        a.y -= offsetY;
        b.y -= offsetY;
        if (LineExists(name))
        {
            go = lines[name];
        }
        else
        {
            go = Instantiate(line);
            go.name = name;
            go.transform.SetParent(transform, false);

        }
        // Passing "a" hides pointA, "b" hides pointB and "ab" hides both. Any other value shows
        // both end markers.
        if (intersect == "a")
        {
            go.GetComponent<LineObject>().pointA.SetActive(false);
        }
        else if (intersect == "b")
        {
            go.GetComponent<LineObject>().pointB.SetActive(false);
        }
        else if (intersect == "ab")
        {
            go.GetComponent<LineObject>().pointA.SetActive(false);
            go.GetComponent<LineObject>().pointB.SetActive(false);
        }
        else
        {
            go.GetComponent<LineObject>().pointA.SetActive(true);
            go.GetComponent<LineObject>().pointB.SetActive(true);
        }
        go.GetComponent<RawImage>().color = defaultColor;
        var distance = b - a;
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(distance.magnitude, lineHeight);
        // With the pivot at the left middle, the rect starts at a and stretches toward b. For
        // example, a = (0, 0) and b = (30, 40) give a width of 50 and an angle of about 53.13°.
        go.GetComponent<RectTransform>().pivot = new Vector2(0, 0.5f);
        go.GetComponent<RectTransform>().anchoredPosition = a;
        float angle = Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;
        go.GetComponent<RectTransform>().rotation = Quaternion.Euler(0, 0, angle);

        lines[name] = go;
        return go;
    }

    public bool LineExists(string key)
    {
        return lines.ContainsKey(key);
    }

    public void RemoveLine(string key)
    {
        if (lines.ContainsKey(key))
        {
            // Dynamic lines derive from LineObject, so this lookup finds them too.
            lines[key].GetComponent<LineObject>().Kill();
            lines.Remove(key);
        }
    }

    public void ClearLines()
    {
        foreach (var line in lines)
        {
            line.Value.GetComponent<LineObject>().Kill();
        }
        lines.Clear();
    }

    public Vector2 NormalizePosition(Vector3 pos, bool ui = false)
    {
        // The point is projected through the main camera, or through the UI camera when ui is
        // true. It is then shifted so the screen centre becomes (0, 0) and multiplied by
        // scaleFactor. For example, on a 1920×1080 screen, the point (960, 540) maps to (0, 0).
        Vector2 v2 = CameraController.GetInstance().mainCamera.WorldToScreenPoint(pos);
        if (ui)
        {
            v2 = CameraController.GetInstance().uiCamera.WorldToScreenPoint(pos);
        }
        v2.x -= Screen.width / 2f;
        v2.y -= Screen.height / 2f;
        v2 *= GameController.GetInstance().scaleFactor;
        return v2;
    }

    public void SetDefaultColor(Color c)
    {
        defaultColor = c;
        foreach (var line in lines)
        {
            line.Value.GetComponent<RawImage>().color = defaultColor;
        }
    }
}
