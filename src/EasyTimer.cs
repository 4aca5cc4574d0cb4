/// <summary>
/// A one-shot countdown. Each DoUpdate subtracts the elapsed time. Once the delay drops below zero,
/// it is parked at -1 and the callback runs once. The -1 sentinel turns later updates into no-ops
/// and keeps IsDone true until Restart sets a new delay.
/// </summary>
internal class EasyTimer : IHaveUpdate
{

    private readonly System.Action _onComplete;
    private float _delay;

    public EasyTimer(float delay, System.Action onComplete)
    {
        _delay = delay;
        _onComplete = onComplete;
    }
        
    public void DoUpdate(float dt)
    {
        if(_delay<-0.5f)return;//магическое число
        _delay -= dt;
        if (_delay < 0f)
        {
            _delay = -1f;
            if (_onComplete != null) _onComplete();
        }
    }

    public bool IsDone { get { return _delay<-0.5f; } }

    public void Restart(float delay)
    {
        _delay = delay;
    }
}
