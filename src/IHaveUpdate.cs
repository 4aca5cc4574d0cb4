/// <summary>
/// Something TimersManager ticks each frame until it is done.
/// </summary>
interface IHaveUpdate
{
    void DoUpdate(float dt);
    bool IsDone { get; }
}
