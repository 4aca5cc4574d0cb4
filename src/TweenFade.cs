/*
 * Each constructor sets only one target; Alpha reads and writes whichever is set, so DoAlive and
 * DoUpdate work the same for both.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades a Graphic's or a CanvasGroup's alpha from its value when the tween starts to alpha.
/// </summary>
class TweenFade : Tween
{
    private readonly Graphic _graphic;
    private readonly CanvasGroup _group;
    private readonly float _endAlpha;
    private float _startAlpha;

    public TweenFade(float tm, Graphic target, float alpha) : base(tm)
    {
        _graphic = target;
        _endAlpha = alpha;
    }

    public TweenFade(float tm, CanvasGroup target, float alpha) : base(tm)
    {
        _group = target;
        _endAlpha = alpha;
    }

    private float Alpha
    {
        get { return _group != null ? _group.alpha : _graphic.color.a; }
        set
        {
            if (_group != null)
            {
                _group.alpha = value;
                return;
            }
            // Color is a struct, so it is copied, changed and assigned back.
            var c = _graphic.color;
            c.a = value;
            _graphic.color = c;
        }
    }

    public override void DoAlive()
    {
        base.DoAlive();
        _startAlpha = Alpha;
    }

    public override void DoUpdate(float dt)
    {
        base.DoUpdate(dt);
        // With Duration 2 and Timer 0.5 the fraction is 0.75, so a fade from 1 to 0 writes 0.25;
        // once IsDone, the end alpha is written exactly.
        Alpha = IsDone ? _endAlpha : Mathf.Lerp(_startAlpha, _endAlpha, (Duration - Timer) / Duration);
    }
}
