using UnityEngine;

/// <summary>
/// Four-point Hermite curve from point 1 (t 0) to point 2 (t 1); points 0 and 3 set the tangents.
/// </summary>
class Spline
{
    private readonly Vector3[] _points = new Vector3[4];

    public void SetPoint(int i, Vector3 p)
    {
        _points[i] = p;
    }

    public Vector3 GetHermite(float t)
    {
        float tt = t * t;
        float ttt = tt * t;
        // Tension 0.5 gives Catmull-Rom tangents, as in LocalSpline.
        const float tension = 0.5f;
        Vector3 t0 = tension * (_points[2] - _points[0]);
        Vector3 t1 = tension * (_points[3] - _points[1]);
        return (2 * ttt - 3 * tt + 1) * _points[1] + (-2 * ttt + 3 * tt) * _points[2]
            + (ttt - 2 * tt + t) * t0 + (ttt - tt) * t1;
    }
}
