/// <summary>
/// Pause menu inside a GameWnd. Equip opens the shop and hides this node, restart hides it and
/// restarts the run, and home loads the menu. Any other button goes to the base handler and then
/// resumes music and car sounds.
/// </summary>
class PauseNode : GuiScreen
{
    private GameWnd _game;

    protected override void OnShow()
    {
        base.OnShow();

        _game = (GameWnd)Parent;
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
            GameContext.Controller.CarsSoundPause(false);
        }
        else if (btn == "btn_home")
        {
            InterimContext.LoadScene("menu");
        }
        else
        {
            base.OnBtnClick(btn, action);
            GameContext.Instance.SwitchMusic(true);
            GameContext.Controller.CarsSoundPause(false);

        }
    }

    private void OnRestart()
    {
        DelayedHideNode();
        _game.OnLoose(LooseItemType.Restart);
    }
}
