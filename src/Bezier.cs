/*
 * Evaluates a cubic Bezier curve from four control points: t 0 gives p0, t 1 gives p3.
 */
using UnityEngine;

/// <summary>
/// 三次贝塞尔曲线
/// </summary>
public class Bezier
{
    public Vector3 p0, p1, p2, p3;

    public Bezier(Vector3 _p0, Vector3 _p1, Vector3 _p2, Vector3 _p3)
    {
        p0 = _p0; p1 = _p1; p2 = _p2; p3 = _p3;
    }

    public Vector3 GetPointAtTime(float t)
    {
        float u = 1 - t;
        return p0 * (u * u * u) + p1 * (3 * u * u * t) + p2 * (3 * u * t * t) + p3 * (t * t * t);
    }
}
