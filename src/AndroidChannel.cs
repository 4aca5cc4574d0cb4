/// <summary>
/// Publisher channel of a build; the name is passed to the native SDK.
/// </summary>
public enum AndroidChannel
{
    Android, TapTap, HaoKanYouXi, HaoKanYouXiNew, MiguMigu
}
