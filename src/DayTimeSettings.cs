/// <summary>
/// The hour of day, 0-24.
/// </summary>
static class DayTimeSettings
{
    public static float CurDayTime { get; private set; }

    /// <summary>
    /// Sets the clock and shows its sky at once. A running TweenDayTime keeps its own start hour.
    /// </summary>
    public static void ApplyClock(float hour)
    {
        CurDayTime = hour;
        SkyView.SetTime(hour);
    }
}
