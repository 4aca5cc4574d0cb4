/*
 * Runs the in-race screen. Keyboard and touch input go into static input fields, speed and dodges
 * become score, and the nitro and brake bars are filled. The HUD is hidden while any popup or
 * another screen is active. OnStart caches the child panels and popup nodes once. OnShow, unless
 * the lose popup is open, picks the left- or right-handed control area and sets panel visibility
 * by game mode. It then shows either a one-time prompt screen or the start sequence. Pause, lose,
 * shop and restart all go through ShowNode and the shared GameData and GameContext state.
 */
using UnityEngine;
using UnityEngine.UI;

class GameWnd : GuiScreen
{
    private Text _distVal;
    private FinishPanel _finish;
    private CoinsPanel _coins;
    private ScoresPanel _scores;
    private TimePanel _time;
    private TaskPanel _task;
    private StarsPanel _stars;
    private Image _nitro;
    private Image _break;
    private Text _dodgeSample;
    private Joystick _joy;
    private Image _joyArcade;
    private Image _joySurvive;
    private BonusItem _bonusSample;

    private TouchCatcher _btnNitro;
    private TouchCatcher _btnBreak;

    private StartNode _nodeStart;
    private EndPopup _nodeLose;
    private BuyEquipNode _nodeBuy;
    private PauseNode _nodePause;
    private PauseTaskNode _nodeTaskPause;

    private GameObject _guiNode;

    /// <summary>
    /// Fractional score earned from speed; only whole points are moved into the current score, and
    /// the remainder carries over.
    /// </summary>
    private float _speedScores;

    /// <summary>
    /// Each one-time prompt shows at most once for this screen instance, even if the player setting
    /// still asks for it.
    /// </summary>
    private bool _askControl = true;
    private bool _showTapjoy = true;
    /// <summary>
    /// Earliest timestamp at which losing may show an interstitial. It starts 30 seconds after this
    /// object is created and moves 60 seconds past each interstitial shown.
    /// </summary>
    private uint _loseAdv = Helper.TimeStamp + 30;

    #region COMMON
    override protected void OnStart()
	{
		base.OnStart ();

        _distVal = GetChild<Text>("txt_timer");
        _dodgeSample = GetChild<Text>("txt_dodge");
        _dodgeSample.text = "";
        _bonusSample = GetChild<BonusItem>("boost");
        // The dodge text is cleared and later cloned once per dodge. The bonus item is handed to
        // the controller's bonus list setup.
        GameContext.Controller.Bonuses.Setup(_bonusSample);

        _finish = GetChild<FinishPanel>("node_finish");
        _coins = GetChild<CoinsPanel>("node_coin");
        _scores = GetChild<ScoresPanel>("score");
        _time = GetChild<TimePanel>("time");

        _task = GetChild<TaskPanel>("task");
        _stars = GetChild<StarsPanel>("mission");

        _nodeStart = GetNode<StartNode>();
        _nodeBuy = GetNode<BuyEquipNode>();
        _nodeLose = GetNode<EndPopup>();
        _nodePause = GetNode<PauseNode>();
        _nodeTaskPause = GetNode<PauseTaskNode>();

        _guiNode = GetNode("gui");
    }

    override protected void OnShow()
	{
		base.OnShow ();

        // Returning early keeps an open lose popup from being closed by HideNodes when the screen
        // is shown again.
        if (_nodeLose.Visible) return;

        HideNodes();
        _guiNode.SetActive(true);

        // The mirror node follows the player's hand setting, and the screen itself is used when it
        // is absent. A mirror without an ExtMonoBeh gets one added so its child controls can be
        // looked up.
        var mirror = GetNode(DataStorage.Player.IsLeft ? "left" : "right");
		var area = (mirror != null) ? mirror.GetComponent<ExtMonoBeh>() : this;
		if (area == null) area = mirror.AddComponent<ExtMonoBeh>();
		area.Visible = true;
        _btnNitro = area.GetChild<TouchCatcher>("btn_nitro");
        _btnBreak = area.GetChild<TouchCatcher>("btn_break");
        _joy = area.GetChild <Joystick>("btn");
        _joyArcade = area.GetChild<Image>("arcade");
        _joySurvive = area.GetChild<Image>("survival");
        _nitro = GetChild<Image>("pb_nitro");
        _break = GetChild<Image>("pb_break");

        // Finish progress needs level data. Coins show in survival, or in arcade without level
        // data. Scores also require that no arcade mission is active.
        _finish.Visible = GameData.LevelData != null;
        _coins.Visible = GameData.IsSurvive || (DataLoader.IsArcade && GameData.LevelData == null);
        _scores.Visible = GameData.IsSurvive || (DataLoader.IsArcade && GameData.LevelData == null && GameData.ArcadeMission == null);
        _time.Visible = false;
        _task.Setup();
        _task.Visible = GameData.ArcadeTask != null;
        _stars.Setup();
        _stars.Visible = GameData.ArcadeMission != null && string.IsNullOrEmpty(GameData.ArcadeMission.Reward);

        GameContext.Instance.SwitchMusic(true);

        // Both axes are used only in arcade without a task. Survival, or arcade with a task,
        // steers horizontally only.
        var joyOption = DataLoader.IsArcade && GameData.ArcadeTask == null ? Joystick.AxisOption.Both : Joystick.AxisOption.OnlyHorizontal;
        _joy.Setup(joyOption);
        // The controls prompt takes priority over the joystick prompt. Either prompt hides the HUD
        // and switches screens. The start sequence and banner run only when neither prompt is
        // shown.
        if (_askControl && DataStorage.Player.AskControll)
        {
            _guiNode.SetActive(false);
            _askControl = false;
            Manager.SwitchScreen("controls");
        }
        else if (_showTapjoy && DataStorage.Player.ShowTapJoy)
        {
            _guiNode.SetActive(false);
            _showTapjoy = false;
            Manager.SwitchScreen("joystick");
        }
        else
        {
            if (_joySurvive != null)
            {
                _joySurvive.gameObject.SetActive(joyOption == Joystick.AxisOption.OnlyHorizontal);
            }
            if (_joyArcade != null)
            {
                _joyArcade.gameObject.SetActive(joyOption == Joystick.AxisOption.Both);
            }

            ShowStart();

            if(!DataStorage.Player.OffAdv)
                AdsManager.ShowBanner();
        }

        PlayerPrefs.SetInt("TaldaTo_RRR_IsShow", 0);
    }

    /// <summary>
    /// True while another screen is current or any of the five popup nodes is visible. Update uses
    /// it to stop speed scoring and hide the HUD.
    /// </summary>
    public bool IsPause
    {
        get { return (Manager.CurScreen != this || _nodeStart.Visible || _nodeBuy.Visible || _nodePause.Visible || _nodeLose.Visible || _nodeTaskPause.Visible); }
    }

    void Update()
    {
        // Held arrow keys override the joystick. Releasing either key zeroes the axis for that
        // frame even if the other key is still held.
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            Joystick.AxeX = -1f;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            Joystick.AxeX = 1f;
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            Joystick.AxeX = 0f;
        }

        // Vertical keys apply only when the joystick was set up for both axes.
        if (_joy.axesToUse == Joystick.AxisOption.Both)
        {
            if (Input.GetKey(KeyCode.DownArrow))
            {
                Joystick.AxeY = -1f;
            }
            if (Input.GetKey(KeyCode.UpArrow))
            {
                Joystick.AxeY = 1f;
            }
            if (Input.GetKeyUp(KeyCode.DownArrow) || Input.GetKeyUp(KeyCode.UpArrow))
            {
                Joystick.AxeY = 0f;
            }
        }

        BeeController.Break = _btnBreak.IsDown() || Input.GetKey(KeyCode.LeftControl);
        BeeController.Nitro = _btnNitro.IsDown() || Input.GetKey(KeyCode.Space);

        // Looks up the selected flyer's stats through the flyer list index.
        var flyer = DataStorage.Bugs[DataStorage.Flyers[DataStorage.Player.Flyer]];
        // Points accrue in proportion to speed above the flyer's zero_score_speed. An excess of 10
        // over 0.15 seconds adds 1.5. Then 1 point is added, or 2 with an active X2 bonus, and 0.5
        // carries over.
        if (!IsPause && GameContext.Controller.Bee.CurVel > flyer.zero_score_speed)
        {
            _speedScores += Time.deltaTime * (GameContext.Controller.Bee.CurVel - flyer.zero_score_speed);
            if (_speedScores > 1)
            {
                GameContext.Instance.CurScores += (int)_speedScores * (GameContext.Controller.Bonuses.IsActive(BonusType.X2) ? 2 : 1);
                _speedScores -= (int)_speedScores;
            }
        }

        _nitro.fillAmount = GameContext.Controller.GetNitro();
        _break.fillAmount = GameContext.Controller.GetBreak();

        ShowDodge();

        // Copies the running score into GameData every frame so other code sees the current value.
        GameData.Scores = GameContext.Instance.CurScores;
        if (_distVal != null)
            _distVal.text = GameContext.Controller.GetCurTime().ToString();

        // Shows the HUD again as soon as no pause condition holds.
        _guiNode.SetActive(!IsPause);
    }
    #endregion COMMON

    #region DODGE
    private void ShowDodge()
    {
        // Drains every pending dodge from the controller in a single frame; a key of -0.5 or lower
        // ends the loop.
        for (var dodge = GameContext.Controller.GetDodge(); dodge.Key > -.5f; dodge = GameContext.Controller.GetDodge())
        {
            // ArcadeTasks
            var enabled = true;
            // In arcade with a user task, only dodges matching the task score. A non-dodge task
            // ignores every dodge. The bike, car and bus tasks accept only their own car type.
            if (DataLoader.IsArcade && GameData.UserArcadeTask != null)
            {
                if (!GameData.UserArcadeTask.Task.IsDodge()) enabled = false;
                if (enabled && GameData.UserArcadeTask.Task.Type == ArcadeTaskType.DodgeBike && dodge.Value != CarType.Bike) enabled = false;
                if (enabled && GameData.UserArcadeTask.Task.Type == ArcadeTaskType.DodgeCar && dodge.Value != CarType.Car) enabled = false;
                if (enabled && GameData.UserArcadeTask.Task.Type == ArcadeTaskType.DodgeBus && dodge.Value != CarType.Bus) enabled = false;
            }

            if (enabled)
            {
                // The dodge key scales the controller's dodge score, and the result is rounded. A
                // base of 20 with a key of 0.6 gives 12. A result of zero or less shows nothing.
                var scores = Mathf.RoundToInt(GameContext.Controller.GetDodgeScores() * dodge.Key);
                if (scores > 0)
                {
                    var go = Helper.Clone<Text>(_dodgeSample.gameObject);
                    go.text = Helper.Signed(scores);
                    // The points are added only after the clone reaches the score panel, 1.4
                    // seconds after the dodge, doubled under X2. The clone then fades and is
                    // destroyed.
                    new TweenSequence()
                        .Add(new TweenWait(.2f, x => {
                            GameContext.Controller.Bee.Sounds.Play("dodge");
                        }))
                        .Add(new TweenMoveTo(1.2f, go.transform, _scores.transform))
                        .Add(new TweenWait(0f, x => {
                            GameContext.Instance.CurScores += scores * (GameContext.Controller.Bonuses.IsActive(BonusType.X2) ? 2 : 1);
                        }))
                        .Add(new TweenFade(.3f, go, 0))
                        .Add(new TweenWait(.1f, x => GameObject.DestroyImmediate(go.gameObject)));
                }
            }
        }
    }
    #endregion DODGE

    #region POPUPS
    public void ShowPause()
    {
        GameContext.Instance.SwitchMusic(false);
        // Music stops even when already paused. The node choice, save and car sound pause happen
        // only on a new pause.
        if (IsPause) return;

        // Arcade task runs use the task pause node instead of the regular one.
        if (GameData.ArcadeTask != null)
            ShowNode(_nodeTaskPause);
        else
            ShowNode(_nodePause);
        Saver.DoSave();

        GameContext.Controller.CarsSoundPause(true);
    }

    public void ShowLose()
    {
        GameContext.Instance.SwitchMusic(false);

        ShowNode(_nodeLose);
        Saver.DoSave();

        // Losing shows an interstitial only when ads are on and the cooldown in _loseAdv has
        // passed.
        if (!DataStorage.Player.OffAdv && _loseAdv < Helper.TimeStamp)
        {
            _loseAdv = Helper.TimeStamp + 60;
            AdsManager.ShowInter();
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_purchase" || btn == "btn_equip")
        {
            ShowNode(_nodeBuy);
        }
        else if (btn == "btn_pause")
        {
            ShowPause();

            // The pause button shows an interstitial on every press while ads are on, independent
            // of the lose cooldown.
            if (!DataStorage.Player.OffAdv)
            {
                AdsManager.ShowInter();
            }
        }
        else if (btn == "btn_menu")
        {
            InterimContext.LoadScene("menu");
        }
        else if (btn == "btn_restart")
        {
            RestartRace();
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    /// <summary>
    /// Clears day-time tweens, scores and run data, then sets the controller up again with the
    /// current level and selected flyer.
    /// </summary>
    private void RestartRace()
    {
        TimersManager.RemoveAllByType(typeof(TweenDayTime));
        GameContext.Instance.CurScores = 0;
        GameData.Reset();
        _scores.Reset();
        GameContext.Controller.Setup(GameContext.Instance.Level, DataStorage.Flyers[DataStorage.Player.Flyer]);
        // Arcade restarts the start sequence immediately. With an arcade mission active, the
        // arcade scene is loaded afterwards.
        if (DataLoader.IsArcade)
        {
            ShowStart();
        }

        if (GameData.ArcadeMission != null)
        {
            InterimContext.LoadScene("arcade");
        }

        GameContext.Instance.SwitchMusic(true);
    }

    /// <summary>
    /// Restart rebuilds the race. Every other choice continues it and increments ContinueCounter.
    /// Paid continues charge coins or gems from the first or second ribbon price and the counter,
    /// then save. The video continue counts a view instead of charging. In every case the bee is
    /// shown again and car sounds and music resume.
    /// </summary>
    public void OnLoose(LooseItemType type)
    {
        if (type == LooseItemType.Restart) RestartRace();
        else
        {
            if (type == LooseItemType.ContinueItem)
            {
                DataStorage.Player.Pay(ResType.Coin, TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[0], GameData.ContinueCounter), ResPlace.Continue, "pay");
                Saver.DoSave();
                GameContext.Controller.Bee.ShowIDDQD(0);
                GameContext.Controller.Bee.SetStartSpeed();
            }
            else if (type == LooseItemType.ContinueJems)
            {
                DataStorage.Player.Pay(ResType.Jem, TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[1], GameData.ContinueCounter), ResPlace.Continue, "pay");
                Saver.DoSave();
                GameContext.Controller.Bee.ShowIDDQD(0);
                GameContext.Controller.Bee.SetStartSpeed();
            }
            else if (type == LooseItemType.ContinueAd)
            {
                GameData.EndlessVideoCount++;
                GameContext.Controller.Bee.ShowIDDQD(2.5f);
                GameContext.Controller.Bee.SetStartSpeed();
            }
            GameData.ContinueCounter++;
        }
        GameContext.Controller.Bee.Visible = true;
        GameContext.Controller.CarsSoundPause(false);

        GameContext.Instance.SwitchMusic(true);
    }

    /// <summary>
    /// Closing the shop goes back through the start sequence, which also resets the run's score.
    /// </summary>
    public void OnCloseBuy()
    {
        ShowStart();
    }

    /// <summary>
    /// Arcade starts the bee directly, while other modes show the start node. Either way the
    /// scores, run data and speed remainder are reset, so scoring starts from zero.
    /// </summary>
    public void ShowStart()
    {
        if (DataLoader.IsArcade)
        {
            GameContext.Controller.Bee.Visible = true;
            GameContext.Controller.Bee.GameStart();
        }
        else
            ShowNode(_nodeStart);

        _scores.Reset();
        GameContext.Instance.CurScores = 0;
        GameData.Reset();

        _speedScores = 0;
    }
    public void ShowShop()
    {
        ShowNode(_nodeBuy);
    }
    #endregion POPUPS
}
