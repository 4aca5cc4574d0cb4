/*
 * Shows one level entry in one of three exclusive states and passes play requests to a listener.
 * Setup picks the state from stored scores. A level with a positive score shows the unlocked view.
 * A level whose required level is empty or has a positive score shows the current view. Any other
 * level shows the locked view. The item button and both play buttons share one click handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

class ALevelItem : ExtMonoBeh
{
    private ALevelModel _model;
    private MissionLockView _lock;
    private MissionUnlockView _unlock;
    private MissionCurrentView _current;

    public UnityAction<ALevelItem> OnPlay;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnItemClick);
        _lock = GetChild<MissionLockView>("lock_progress");
        _unlock = GetChild<MissionUnlockView>("unlock");
        _current = GetChild<MissionCurrentView>("current");
        _current.GetChild<Button>("btn_play").onClick.AddListener(OnItemClick);
        _unlock.GetChild<Button>("btn_play").onClick.AddListener(OnItemClick);
    }

    private void OnItemClick()
    {
        // OnPlay is invoked without a null check, so a listener must be assigned before any of the
        // three buttons can be clicked.
        if (_unlock.Visible || (_current.Visible && _current.CanPlay))
            OnPlay(this);
    }

    public void Setup(ALevelModel level)
    {
        _model = level;

        if (DataStorage.Player.GetAScores(_model.Name).Scores > 0)
        {
            _unlock.Visible = true;
            _lock.Visible = false;
            _current.Visible = false;

            _unlock.Setup(_model);
        }
        else if (string.IsNullOrEmpty(_model.ReqLevel) || DataStorage.Player.GetAScores(_model.ReqLevel).Scores > 0)
        {
            _unlock.Visible = false;
            _lock.Visible = false;
            _current.Visible = true;

            _current.Setup(_model);
        }
        else
        {
            _unlock.Visible = false;
            _lock.Visible = true;
            _current.Visible = false;

            _lock.Setup(_model);
        }
    }

    public ALevelModel Model { get { return _model; } }
    public bool IsCurrent { get { return _current.Visible; } }
}
