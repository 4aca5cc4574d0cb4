/*
 * Moves a transform over the tween's duration: in world space toward another transform, re-reading
 * that transform's position on each update so a moving target is followed, or in local space
 * toward a fixed vector. DoAlive stores the start position in the matching space, and DoUpdate
 * blends toward the end, landing exactly on it once done.
 */
using UnityEngine;

/// <summary>
/// Moves a transform to another transform's world position, following it while it moves, or to a
/// fixed local position.
/// </summary>
class TweenMoveTo : Tween
{
    private readonly Transform _target;
    private readonly Transform _to;
    private readonly bool _world;
    private readonly Vector3 _endPos;
    private Vector3 _startPos;

    public TweenMoveTo(float tm, Transform target, Transform to) : base(tm)
    {
        _target = target;
        _to = to;
        _world = true;
    }

    public TweenMoveTo(float tm, Transform target, Vector3 to) : base(tm)
    {
        _target = target;
        _endPos = to;
    }

    public override void DoAlive()
    {
        base.DoAlive();
        _startPos = _world ? _target.position : _target.localPosition;
    }

    public override void DoUpdate(float dt)
    {
        base.DoUpdate(dt);
        var end = _world ? _to.position : _endPos;
        // With Duration 2 and Timer 0.5, the blend fraction is (2 - 0.5) / 2 = 0.75.
        var p = IsDone ? end : Vector3.Lerp(_startPos, end, (Duration - Timer) / Duration);
        if (_world)
        {
            _target.position = p;
        }
        else
        {
            _target.localPosition = p;
        }
    }
}
