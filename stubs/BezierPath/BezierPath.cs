// Stand-in for the BezierPath curve helper that LineDrawer3d uses: a chain of cubic Bézier segments sampled into line points.
using System.Collections.Generic;
using UnityEngine;

public class BezierPath
{
	const int SegmentsPerCurve = 10;

	List<Vector3> controlPoints = new List<Vector3>();

	// Points 3i..3i+3 form segment i; an incomplete last group gives a lower-degree tail (quadratic or straight).
	public void SetControlPoints(List<Vector3> newControlPoints)
	{
		controlPoints = new List<Vector3>(newControlPoints);
	}

	// Builds control points so the curve passes through every given point; scale sets how far the
	// tangents reach (a share of the distance between the neighbours of each point).
	public void Interpolate(List<Vector3> segmentPoints, float scale)
	{
		controlPoints = new List<Vector3>();
		if (segmentPoints.Count < 2)
		{
			controlPoints.AddRange(segmentPoints);
			return;
		}
		int last = segmentPoints.Count - 1;
		for (int i = 0; i < last; i++)
		{
			Vector3 p0 = segmentPoints[i];
			Vector3 p1 = segmentPoints[i + 1];
			Vector3 t0 = (p1 - segmentPoints[Mathf.Max(i - 1, 0)]) * scale;
			Vector3 t1 = (segmentPoints[Mathf.Min(i + 2, last)] - p0) * scale;
			if (i == 0)
			{
				controlPoints.Add(p0);
			}
			controlPoints.Add(p0 + t0);
			controlPoints.Add(p1 - t1);
			controlPoints.Add(p1);
		}
	}

	// Thins the source points (a point is kept once it lies minSqrDistance from the last kept one),
	// fills gaps wider than maxSqrDistance with straight-line points, then interpolates through them.
	public void SamplePoints(List<Vector3> sourcePoints, int minSqrDistance, float maxSqrDistance, float scale)
	{
		List<Vector3> samples = new List<Vector3>();
		if (sourcePoints.Count == 0)
		{
			Interpolate(samples, scale);
			return;
		}
		samples.Add(sourcePoints[0]);
		for (int i = 1; i < sourcePoints.Count; i++)
		{
			Vector3 from = samples[samples.Count - 1];
			Vector3 p = sourcePoints[i];
			float sqr = (p - from).sqrMagnitude;
			if (sqr < minSqrDistance && i < sourcePoints.Count - 1)
			{
				continue;
			}
			if (sqr > maxSqrDistance && maxSqrDistance > 0f)
			{
				int parts = Mathf.CeilToInt(Mathf.Sqrt(sqr / maxSqrDistance));
				for (int k = 1; k < parts; k++)
				{
					samples.Add(Vector3.Lerp(from, p, (float)k / parts));
				}
			}
			samples.Add(p);
		}
		Interpolate(samples, scale);
	}

	Vector3 CalculatePoint(int segment, float t)
	{
		int start = segment * 3;
		int count = Mathf.Min(4, controlPoints.Count - start);
		Vector3[] p = new Vector3[count];
		for (int i = 0; i < count; i++)
		{
			p[i] = controlPoints[start + i];
		}
		// De Casteljau: repeated linear blends give the point of a curve of any degree.
		for (int n = count - 1; n > 0; n--)
		{
			for (int i = 0; i < n; i++)
			{
				p[i] = p[i] + (p[i + 1] - p[i]) * t;
			}
		}
		return p[0];
	}

	// Samples every segment at SegmentsPerCurve steps; joints are not repeated.
	public List<Vector3> GetDrawingPoints2()
	{
		List<Vector3> drawingPoints = new List<Vector3>();
		if (controlPoints.Count < 2)
		{
			drawingPoints.AddRange(controlPoints);
			return drawingPoints;
		}
		int segments = (controlPoints.Count + 1) / 3;
		drawingPoints.Add(controlPoints[0]);
		for (int s = 0; s < segments; s++)
		{
			for (int i = 1; i <= SegmentsPerCurve; i++)
			{
				drawingPoints.Add(CalculatePoint(s, (float)i / SegmentsPerCurve));
			}
		}
		return drawingPoints;
	}
}
