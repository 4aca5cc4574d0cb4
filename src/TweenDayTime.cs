using UnityEngine;

/// <summary>
/// Moves the sky from the clock's hour when the tween starts to hour. Only the sky is animated:
/// the clock itself is set at once by DayTimeSettings.ApplyClock.
/// </summary>
class TweenDayTime : Tween
{
    private readonly float _endHour;
    private float _startHour;

    public TweenDayTime(float tm, float hour) : base(tm)
    {
        _endHour = hour;
    }

    public override void DoAlive()
    {
        base.DoAlive();
        _startHour = DayTimeSettings.CurDayTime;
    }

    public override void DoUpdate(float dt)
    {
        base.DoUpdate(dt);
        SkyView.SetTime(IsDone ? _endHour : Mathf.Lerp(_startHour, _endHour, (Duration - Timer) / Duration));
    }
}
