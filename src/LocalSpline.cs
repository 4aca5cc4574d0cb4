/*
 * Moves a UI Target along a Catmull-Rom curve through the local positions of the Points
 * RectTransforms, at a 0–1 position given by SetPosition or the inspector. Setup copies those
 * positions into _points. OnDrawGizmos redraws the curve in the editor and applies SplinePos.
 */
using UnityEngine;
using System.Collections.Generic;

class LocalSplineNode {
	public Vector2 Point;

	public LocalSplineNode(RectTransform p) {
		Point = p.localPosition;
	}
}

class LocalSpline : MonoBehaviour {
	public RectTransform[] Points = new RectTransform[2];
	public RectTransform Target;
	[Range(0f, 1f)]
	public float SplinePos;

	private readonly List<LocalSplineNode> _points = new List<LocalSplineNode>();

	private void Awake() {
		Setup();
	}

	private void OnDrawGizmos() {
		Setup();
		if(_points.Count == 0) {
			return;
		}

		Vector2 prevPosition = _points[1].Point;
		const float stepCount = 100f;
		const float tLen = 1f;
		RectTransform parentRt = transform as RectTransform;
		Gizmos.color = Color.red;
		for(int i = 0; i <= stepCount; i++) {
			Vector2 m = GetHermiteAtTime((i * tLen) / stepCount);

			Vector3 start;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(parentRt, parentRt.TransformVector(prevPosition), Camera.main, out start);

			Vector3 end;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(parentRt, parentRt.TransformVector(m), Camera.main, out end);

			Gizmos.DrawLine(parentRt.position + parentRt.TransformVector(prevPosition), parentRt.position + parentRt.TransformVector(m));
			prevPosition = m;
		}

		DoUpdate();
	}

	public void Setup() {
		_points.Clear();
		if(Points == null) {
			return;
		}
		foreach(RectTransform p in Points) {
			if(p != null) {
				_points.Add(new LocalSplineNode(p));
			}
		}
		// Doubling the end points gives the first and last segments the neighbours the four-point
		// formula needs. With fewer than two valid points, the list stays empty.
		if(_points.Count > 1) {
			_points.Insert(0, _points[0]);
			_points.Add(_points[_points.Count - 1]);
		} else {
			_points.Clear();
		}
	}

	private Vector2 GetHermiteAtTime(float t) {
		if(t <= 0f) {
			return _points[0].Point;
		}
		if(t >= 1f) {
			return _points[_points.Count - 1].Point;
		}
		// N points give Count N+2 and N-1 segments. Example: 3 points, t 0.75 gives step 0.5, idx
		// 1 and local t 0.5; p0..p3 are then points 0, 1, 2 and 2, the middle of the second
		// segment.
		float step = 1f / (_points.Count - 3);
		int idx = (int)((_points.Count - 3) * t);
		if(idx == _points.Count - 2) {
			return _points[_points.Count - 1].Point;
		}
		t = (t - idx * step) / step;
		idx += 1;
		float tt = t * t;
		float ttt = tt * t;
		Vector2 p0 = _points[idx - 1].Point;
		Vector2 p1 = _points[idx].Point;
		Vector2 p2 = _points[idx + 1].Point;
		Vector2 p3 = _points[idx + 2].Point;
		// Tension 0.5 makes each tangent half the span between its neighbours, and the blend
		// weights are the cubic Hermite basis running from p1 to p2.
		float tension = 0.5f;
		Vector2 t0 = tension * (p2 - p0);
		Vector2 t1 = tension * (p3 - p1);
		float blend0 = 2 * ttt - 3 * tt + 1;
		float blend1 = -2 * ttt + 3 * tt;
		float blend2 = ttt - 2 * tt + t;
		float blend3 = ttt - tt;

		return blend0 * p1 + blend1 * p2 + blend2 * t0 + blend3 * t1;
	}

	private void DoUpdate() {
		if(Target != null) {
			Target.transform.localPosition = GetHermiteAtTime(SplinePos);
		}
	}

	public void SetPosition(float pos) {
		SplinePos = pos;
		if(Target != null) {
			Target.transform.localPosition = GetHermiteAtTime(SplinePos);
		}
	}
}
