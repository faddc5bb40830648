using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Draws a LineRenderer through points added with SetPoint, and can animate the line growing along
/// them and retracting before destroying itself.
/// </summary>
public class LineDrawer3d : MonoBehaviour
{

    #region Public Enums


    /// <summary>
    /// Choice of line drawing modes
    /// </summary>
    public enum Mode
    {
        Line,
        Bezier,
        BezierInterpolated,
    }


    #endregion

    #region Public Fields

    /// <summary>
    /// Chooce which mode is used, line, bezier...
    /// </summary>
    public Mode mode;

    #endregion

    #region Private fields

    /// <summary>
    /// Line renderer is the Unity component that draws line between points
    /// </summary>
    private LineRenderer lineRenderer;

    /// <summary>
    /// Controls points are the points from which the line is going to be drawn
    /// </summary>
    List<Vector3> tempPoints = new List<Vector3>();

    /// <summary>
    /// tempPoints holds every point from SetPoint. points is the visible part, rebuilt on each
    /// setPercent, and is the only list that Clear empties.
    /// </summary>
    List<Vector3> points = new List<Vector3>();

    public List<string> connections = new List<string>();

    #endregion


    private void Awake()
    {
        // get our line renderer component on Awake because later we need to set the points of the line
        if (lineRenderer == null)
        {

            lineRenderer = GetComponent<LineRenderer>();
        }
    }

    public void Clear() {
        points.Clear();
    }

    public void SetPoint(Vector3 pPoint) {
        tempPoints.Add(pPoint);
    }

    /// <summary>
    /// A time above zero animates the growth. Zero or less shows all points at once.
    /// </summary>
    public void Draw(float time = 10f) {

        if(time > 0) {
            StartCoroutine(DrawLine(time));
        } else {
            points = new List<Vector3>(tempPoints);
            Render();
        }

    }

    public void Withdraw(float time = 5) {
        
        // connections is emptied right away, but the object is destroyed only after time seconds.
        connections.Clear();

        StartCoroutine(RemoveLine(time));

        
    }

    IEnumerator DrawLine(float time) {
        // Timing uses wall-clock DateTime, so the animation ignores Time.timeScale and pausing.
        var startime = System.DateTime.Now;
        while(System.Convert.ToSingle((System.DateTime.Now - startime).TotalSeconds) < time) {
            // The first update happens on the next frame, after one yield.
            yield return null;
            var progress = System.Convert.ToSingle((System.DateTime.Now - startime).TotalSeconds) / time;
            if(progress > 1) {
                progress = 1;
            }
            setPercent(progress, true);
        }
    }

    IEnumerator RemoveLine(float time)
    {
        var startime = System.DateTime.Now;
        while (System.Convert.ToSingle((System.DateTime.Now - startime).TotalSeconds) < time)
        {
            yield return null;
            var progress = System.Convert.ToSingle((System.DateTime.Now - startime).TotalSeconds) / time;
            if (progress > 1)
            {
                progress = 1;
            }
            setPercent(1 - progress);
        }
        // Destroying the object happens only after the loop has passed time seconds.
        Destroy(gameObject);
    }

    /// <summary>
    /// Each point owns a 1/Count share of percent. With 4 points and percent 0.6, points 0 and 1
    /// are added, then a point 40% of the way from point 2 to point 3. At percent 1, all 4 points
    /// are shown.
    /// </summary>
    public void setPercent(float percent, bool fallow = false )
    {
        points.Clear();
        // A percent of 0 leaves points empty, so nothing is rendered.
        if (percent != 0)
        {
            // With no points, step is infinite and nothing gets added.
            var step = 1f / tempPoints.Count;
            var i = 0;

            while (percent > step)
            {
                points.Add(tempPoints[i]);
                percent -= step;
                i++;
            }
            if (percent != 0 && i < tempPoints.Count - 1)
            {

                var parcial = percent / step;
                var p1 = tempPoints[i].x + (tempPoints[i + 1].x - tempPoints[i].x) * parcial;
                var p2 = tempPoints[i].y + (tempPoints[i + 1].y - tempPoints[i].y) * parcial;
                var p3 = tempPoints[i].z + (tempPoints[i + 1].z - tempPoints[i].z) * parcial;
                points.Add(new Vector3(p1, p2, p3));
            } else if(i == tempPoints.Count - 1) {
                points.Add(tempPoints[i]);
            }
        }
        Render();
    }

    /// <summary>
    /// This function gets points which makes up the line, passes them to the path creation script, gets final drawing points and passes them to the line renderer to draw
    /// </summary>
    private void Render()
    {

        // first check which mode are we using, line, bezier..
        switch (mode)
        {
            case Mode.Line:
                // default, render line connecting each point
                this.RenderLineSegments();
                break;

            case Mode.Bezier:
                // create bezier path and pass our points that we have to it, then get path points, then pass it to line renderer to draw
                this.RenderBezier();
                break;


            case Mode.BezierInterpolated:
                // calculate smooth bezier path, then draw
                this.BezierInterpolate();
                break;

            default:
                // render line segments by default
                this.RenderLineSegments();
                break;

        }

    }

    private void RenderLineSegments()
    {
        // set the position count of the line renderer to the number of our control points
        // pass our control points to the line renderer to draw
        this.SetLinePoints(this.points);
    }

    public void RenderBezier()
    {
        // initialize bezier path script, and pass our points to it to calculate the final points on the path to draw (we call it "drawingPoints"
        var path = new BezierPath();
        path.SetControlPoints(this.points);
        // get final drawing points to draw our line
        var drawingPoints = path.GetDrawingPoints2();

        this.SetLinePoints(drawingPoints);
    }

    private void BezierInterpolate()
    {

        // initialize bezier path script, and pass our points to it to calculate the final points on the path to draw (we call it "drawingPoints"
        var path = new BezierPath();
        path.Interpolate(this.points, 0.25f);

        var drawingPoints = path.GetDrawingPoints2();

        this.SetLinePoints(drawingPoints);
    }

    private void BezierReduce()
    {

        // initialize bezier path script, and pass our points to it to calculate the final points on the path to draw (we call it "drawingPoints"
        var path = new BezierPath();
        path.SamplePoints(this.points, 10, 1000, 0.33f);


        var drawingPoints = path.GetDrawingPoints2();

        this.SetLinePoints(drawingPoints);
    }

    private void SetLinePoints(List<Vector3> drawingPoints)
    {
        // The count is set first so that every index passed to SetPosition is in range.
        this.lineRenderer.positionCount = drawingPoints.Count;
        for (int i = 0; i < drawingPoints.Count; i++)
        {
            this.lineRenderer.SetPosition(i, drawingPoints[i]);
        }
    }
}
