/*
 * Shows the time left until a task or an arcade task refreshes, and forwards speed-up and video
 * clicks to assignable callbacks. Each Setup stores its task and draws immediately. After that,
 * every frame formats the remaining time. Once a timer reaches the current timestamp, the text is
 * cleared and OnRefreshTask is raised.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

class EmptyTaskView : ExtMonoBeh
{
    /// <summary>
    /// The callbacks start as empty lambdas so they can be invoked before any listener is assigned.
    /// </summary>
    public UnityAction OnSpeedupTask = () => { };
    public UnityAction OnSpeedupVideoTask = () => { };
    public UnityAction OnRefreshTask = () => { };

    private Text _timer;
    private Text _speedupPrice;

    private UserTask _task;
    private UserArcadeTask _arcade;

    void Awake()
    {
        _timer = GetChild<Text>("txt_time");

        _speedupPrice = GetChild<Text>("txt_price");
        var btn = GetChild<Button>("btn_get");

        // Either button may be missing from the layout; in that case its listener is simply
        // skipped.
        if(btn != null)
            btn.onClick.AddListener(OnSpeedup);

        var btnVideo = GetChild<Button>("btn_free");

        if (btnVideo != null)
            btnVideo.onClick.AddListener(OnSpeedupVideo);
    }

    private void OnSpeedup()
    {
        OnSpeedupTask();
    }

    private void OnSpeedupVideo()
    {
        OnSpeedupVideoTask();
    }

    public void Setup(UserTask task)
    {
        _task = task;
        Update();
    }

    public void Setup(UserArcadeTask task)
    {
        _arcade = task;
        Update();
    }

    void Update()
    {
        if (_task != null)
        {
            if (_task.Timer <= Helper.TimeStamp)
            {
                _timer.text = "";
                OnRefreshTask();
            }
            else
            {
                _timer.text = Helper.GetDottedTimeSpan(_task.Timer);
            }
        }
        // When both tasks are set, the arcade task's text replaces the regular task's text in the
        // same frame.
        if (_arcade != null)
        {
            if (_arcade.Timer <= Helper.TimeStamp)
            {
                _timer.text = "";
                OnRefreshTask();
            }
            else
            {
                _timer.text = Helper.GetDottedTimeSpan(_arcade.Timer);
            }
        }
    }
}
