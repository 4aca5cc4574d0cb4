/*
 * Loss panel for a level run. Like NodeEnd, it offers a restart and continues through three
 * LooseItem children, and it also shows task progress from GameData.UserArcadeTask. Every choice
 * that passes its balance check, restart included, hides this node and the EndPopup and passes the
 * type to the GameWnd. A shortfall in coins or jems opens the not-enough screen and returns early.
 * The ad continue returns right after starting the video, so the hiding happens only in its
 * success callback. The menu button sets the menu's return screen to task.
 */
using System;

class NodeEndTask : GuiScreen
{
    private ProgressTaskView _task;
    private readonly LooseItem[] _looseItems = new LooseItem[3];
    private GameWnd _game;
    private EndPopup _end;

    protected override void OnStart()
    {
        base.OnStart();
        _task = GetChild<ProgressTaskView>("fon_lock");
        for (int i = 0; i < _looseItems.Length; i++)
        {
            _looseItems[i] = GetChild<LooseItem>("item" + i);
            _looseItems[i].OnLoose += OnLoose;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        _end = Parent as EndPopup;
        // Read on each show, so this node must sit under an EndPopup that sits under a GameWnd.
        _game = _end.Parent as GameWnd;
        // The task bar is rebuilt on each show from GameData.UserArcadeTask; a campaign level has
        // none, and the bar is hidden.
        _task.Visible = GameData.UserArcadeTask != null;
        if (_task.Visible) _task.Setup(GameData.UserArcadeTask, true);
        for (int i = 0; i < _looseItems.Length; i++) _looseItems[i].Refresh();
    }

    private void OnLoose(LooseItemType type)
    {
        if(type == LooseItemType.ContinueCoins)
        {
            if (DataStorage.Player.Coins < TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[0], GameData.ContinueCounter))
            {
                Manager.SwitchScreen("not_enough coin " + (TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[0], GameData.ContinueCounter) - DataStorage.Player.Coins));
                return;
            }
        }


        if (type == LooseItemType.ContinueJems)
        {
            if (DataStorage.Player.Jems < TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[1], GameData.ContinueCounter))
            {
                Manager.SwitchScreen("not_enough jem " + (TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[1], GameData.ContinueCounter) - DataStorage.Player.Jems));
                return;
            }
        }

        if (type == LooseItemType.ContinueAd)
        {
            Action onComplete = () =>
            {
                DelayedHideNode();
                
                _end.DelayedHideNode();

                _game.OnLoose(type);
            };
            Action onSkipped = () =>
            {

            };

            PrileTor.instance.ShowVideo(onComplete, onSkipped, "视频");
            return;
        }
        DelayedHideNode();

        _end.DelayedHideNode();

        // Unlike NodeEnd, a restart reaches this point and goes to the GameWnd instead of
        // EndPopup.ShowResult.
        _game.OnLoose(type);
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_menu")
        {
            MenuContext.ReturnScreen = "task";
            InterimContext.LoadScene("menu");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
