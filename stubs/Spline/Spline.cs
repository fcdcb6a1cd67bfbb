// Stand-in for the spline asset: a curve through the object's child transforms in order, straight
// between them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
  /// <summary>The point at t, 0 the first child and 1 the last.</summary>
  public Vector3 GetPositionOnSpline(float t)
  {
    var points = new List<Vector3>();
    foreach (Transform p in transform)
      points.Add(p.position);
    float s = Mathf.Clamp(t, 0, 1) * (points.Count - 1);
    int i = Math.Min((int)s, points.Count - 2);
    return Vector3.Lerp(points[i], points[i + 1], s - i);
  }

  /// <summary>Samples start..end by step, then narrows around the best sample iterations times.</summary>
  public float GetClosestPointParam(Vector3 point, int iterations, float start, float end, float step)
  {
    float best = start;
    for (int i = 0; i <= iterations; i++)
    {
      for (float t = start; t <= end; t += step)
        if (Vector3.Distance(GetPositionOnSpline(t), point) < Vector3.Distance(GetPositionOnSpline(best), point))
          best = t;
      start = Math.Max(0, best - step);
      end = Math.Min(1, best + step);
      step /= 10;
    }
    return best;
  }
}
