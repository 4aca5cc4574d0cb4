/*
 * Cubic Bezier path between two points, evaluated in Bernstein form.
 */
using UnityEngine;

class BezierCurve
{
    readonly Vector3[] _p = new Vector3[4];

    public void Init(Vector3 from, Vector3 to)
    {
        _p[0] = from;
        // Control points bend the path into an arc: 0.2 toward the target and 0.1 down at the
        // start, one unit back and 0.3 up near the end.
        _p[1] = from + (from.x < to.x ? Vector3.right * 0.2f : Vector3.left * 0.2f) + Vector3.down * 0.1f;
        _p[2] = to + (from.x > to.x ? Vector3.right : Vector3.left) + Vector3.up * 0.3f;
        _p[3] = to;
    }

    public Vector3 GetPointAtTime(float t)
    {
        float u = 1f - t;
        float tt = t * t;
        float uu = u * u;
        // t=0 gives from, t=1 gives to; at t=0.5 the weights are 1/8, 3/8, 3/8, 1/8.
        return uu * u * _p[0] + 3f * uu * t * _p[1] + 3f * u * tt * _p[2] + tt * t * _p[3];
    }
}
