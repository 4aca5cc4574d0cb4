/*
 * Time-based tweens driven by DoUpdate calls, plus helpers for button clicks. Each Tween registers
 * with TimersManager when constructed and counts Timer down from Duration. On its first update,
 * DoAlive captures the start value. The tween then interpolates by the elapsed fraction and snaps
 * to the end value once done. TweenSequence removes its tweens from TimersManager and runs them
 * one at a time from a queue.
 */
using UnityEngine;
using UnityEngine.UI;

class Tween : IHaveUpdate
{
    private bool _isAlive;
    protected float Timer;
    protected float Duration;
		
    public Tween(float tm)
    {
        Duration = tm;
        Timer = tm;
        TimersManager.Add(this);
    }

    /// <summary>
    /// Subclasses call this base first, so DoAlive has captured start values before they
    /// interpolate. Forcing Timer below 0.001 to -1 makes IsDone true on the final frame. For
    /// example, Duration 0.3 with three updates of 0.1 leaves a near-zero float, which then snaps
    /// to -1.
    /// </summary>
    public virtual void DoUpdate(float dt)
    {
        // выполняем специсальное действие только при первом вызове
        if (!_isAlive)
        {
            DoAlive();
        }

        Timer -= dt;
        if (Timer < 0.001f)
        {
            Timer = -1f;
        }
    }

    public bool IsDone { get { return Timer < 0f; } }

    public virtual void DoAlive()
    {
        _isAlive = true;
    }
}

class TweenSequence : IHaveUpdate
{
    private readonly System.Collections.Generic.Queue<Tween> _tweens = new System.Collections.Generic.Queue<Tween>();

    public TweenSequence()
    {
        TimersManager.Add(this);
    }

    public void DoUpdate(float dt)
    {
        if (IsDone) return;
            
        // Only the front tween advances on each update. Time left over past its end is not carried
        // into the next tween, which starts on the following update.
        var cur = _tweens.Peek();
        cur.DoUpdate(dt);
        if (cur.IsDone)
        {
            _tweens.Dequeue();
        }
    }

    public TweenSequence Add(Tween tween)
    {
        _tweens.Enqueue(tween);
        if (_tweens.Count == 1)
        {
            // The first tween captures its start value at Add time. Later tweens capture theirs on
            // their first update at the front of the queue.
            tween.DoAlive();
        }
        // Removing the tween from TimersManager leaves the sequence as its only driver, so it is
        // not advanced twice per frame.
        TimersManager.Remove(tween);
        return this;
    }

    public bool IsDone { get { return _tweens.Count == 0; } }
}

class TweenWait : Tween
{
    private readonly UnityEngine.Events.UnityAction<GameObject> _cb;
    private readonly GameObject _arg;

    public TweenWait(float tm, UnityEngine.Events.UnityAction<GameObject> cb = null, GameObject arg = null) : base(tm)
    {
        _cb = cb;
        _arg = arg;
    }

    public override void DoUpdate(float dt)
    {
        base.DoUpdate(dt);
        // Fires on the update where IsDone turns true. Inside a sequence the tween is dequeued on
        // that same update, so the callback runs once there.
        if(IsDone && _cb!=null) _cb(_arg);
    }
}

class TweenRotate : Tween
{
    private float _endAngle;
    private readonly Transform _target;
    private float _startAngle;

    public TweenRotate(float tm, Transform target, float angle) : base(tm)
    {
        _target = target;
        _endAngle = angle;
    }

    public override void DoAlive()
    {
        base.DoAlive();
        // The angle is relative to the current z. For example, z = 30 with angle 90 rotates from
        // 30 to 120.
        _startAngle = _target.localEulerAngles.z;
        _endAngle = _endAngle + _startAngle;
    }

    public override void DoUpdate(float dt)
    {
        base.DoUpdate(dt);
        var p = _target.localEulerAngles;
        // The fraction is (Duration - Timer) / Duration. For example, Duration 0.5 with Timer 0.2
        // gives 0.6. IsDone is checked first, so a zero Duration never reaches the division.
        p.z = IsDone ? _endAngle : Mathf.Lerp(_startAngle, _endAngle, (Duration - Timer) / Duration);
        _target.localEulerAngles = p;
    }
}

class TweenColor : Tween
{
    private Color _startColor;
    private Color _endColor;
    private Graphic _target;

    public TweenColor(float tm, Graphic target, Color c) : base(tm)
    {
        _endColor = c;
        _target = target;
    }

    public override void DoAlive()
    {
        base.DoAlive();
        _startColor = _target.color;
    }

    public override void DoUpdate(float dt)
    {
        base.DoUpdate(dt);
        _target.color = IsDone ? _endColor : Color.Lerp(_startColor, _endColor, (Duration - Timer) / Duration);
    }
}

class TweenScale : Tween
{
    private readonly Transform _target;
    private readonly Vector3 _endScale;
    private Vector3 _startScale;

    public TweenScale(float tm, Transform target, float scale) : base(tm)
    {
        _target = target;
        // The target scale is uniform on all three axes and absolute, not relative to the start.
        _endScale = new Vector3(scale, scale, scale);
    }

    public override void DoAlive()
    {
        base.DoAlive();
        _startScale = _target.localScale;
    }

    public override void DoUpdate(float dt)
    {
        base.DoUpdate(dt);
        _target.localScale = IsDone ? _endScale : Vector3.Lerp(_startScale, _endScale, (Duration - Timer) / Duration);
    }
}

public static class UIExtensions
{
    public static void SetOnClick(this Button go, System.Action<GameObject> handler)
    {
        // The null check runs at click time. Each call adds another listener, so calling twice
        // runs the handler twice per click.
        go.onClick.AddListener(() => { if (handler != null) handler(go.gameObject); });
    }

    public static void SetOnClick(this GameObject go, System.Action<GameObject> handler)
    {
        var btn = go.GetComponent<Button>();
        // Adds a Button when the object has none, so the object becomes clickable.
        if (btn == null) btn = go.AddComponent<Button>();
        btn.onClick.AddListener(() => { if (handler != null) handler(go); });
    }
}
