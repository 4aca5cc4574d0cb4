/// <summary>
/// Полоска выполнения заданий и меню игрока.
/// </summary>
class PauseTaskNode : GuiScreen
{
    private ProgressTaskView _task;
    private GameWnd _game;

    protected override void OnStart()
    {
        base.OnStart();
        _task = GetChild<ProgressTaskView>("fon_lock");
    }

    protected override void OnShow()
    {
        base.OnShow();

        // _game is taken from Parent on each show, and the button handlers rely on it.
        _game = (GameWnd)Parent;
        // The task bar is set up again on every pause, so it shows progress as of that moment.
        _task.Setup(GameData.UserArcadeTask, true);
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_equip")
        {
            // Uplift to the parent controller.
            _game.ShowShop();
            base.Visible = false;
        }
        else if (btn == "btn_restart")
        {
            OnRestart();
            // As in PauseNode, car sounds resume after a restart and on the default branch.
            GameContext.Controller.CarsSoundPause(false);
        }
        else if (btn == "btn_home")
        {
            InterimContext.LoadScene("menu");
        }
        else
        {
            base.OnBtnClick(btn, action);
            GameContext.Controller.CarsSoundPause(false);
            GameContext.Instance.SwitchMusic(true);

        }

    }


    private void OnRestart()
    {
        DelayedHideNode();
        _game.OnLoose(LooseItemType.Restart);
    }
}
