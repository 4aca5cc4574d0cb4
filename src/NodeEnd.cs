/*
 * Loss panel for a run without level data. Three LooseItem children offer a restart or a continue
 * paid with coins, jems or a rewarded video, and a menu button leaves the run. A restart hands
 * control to the parent EndPopup for the result screen. A paid continue first checks the balance
 * against a price that GetCountDouble derives from RibbonPrice and the continue counter. On
 * success it hides this node and the popup, then passes the choice to the GameWnd above them.
 */
using System;

class NodeEnd : GuiScreen
{
    private readonly LooseItem[] _looseItems = new LooseItem[3];
    private GameWnd _game;
    private EndPopup _end;

    protected override void OnStart()
    {
        base.OnStart();
        for (int i = 0; i < _looseItems.Length; i++)
        {
            _looseItems[i] = GetChild<LooseItem>("item" + i);
            // Handlers are subscribed once here; OnShow only refreshes the items.
            _looseItems[i].OnLoose += OnLoose;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        // The parent chain is read on every show. This node must sit under an EndPopup that sits
        // under a GameWnd, or reading _end.Parent throws.
        _end = Parent as EndPopup;
        _game = _end.Parent as GameWnd;
        HideNodes();
        for (int i = 0; i < _looseItems.Length; i++) _looseItems[i].Refresh();
    }

    private void OnLoose(LooseItemType type)
    {
        if (type == LooseItemType.Restart)
        {
            _end.ShowResult();
        }

        if (type == LooseItemType.ContinueCoins)
        {

            if (DataStorage.Player.Coins < TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[0], GameData.ContinueCounter))
            {
                // The shortfall follows the tag. For example, a price of 100 against 60 coins
                // passes 40.
                Manager.SwitchScreen("not_enough coin " + (TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[0], GameData.ContinueCounter) - DataStorage.Player.Coins));

            }
            else
            {
                DelayedHideNode();

                _end.DelayedHideNode();

                _game.OnLoose(type);

            }


        }

        if (type == LooseItemType.ContinueJems)
        {
            if (DataStorage.Player.Jems < TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[1], GameData.ContinueCounter))
            {

                Manager.SwitchScreen("not_enough jem " + (TaldaTo.instance.GetCountDouble(DataStorage.Params.RibbonPrice[1], GameData.ContinueCounter) - DataStorage.Player.Jems));
            }
            else
            {
                DelayedHideNode();

                _end.DelayedHideNode();

                _game.OnLoose(type);

            }

        }

        if (type == LooseItemType.ContinueAd)
        {
            // onComplete runs only when the rewarded video succeeds. onSkipped does nothing, so a
            // failed or skipped ad leaves the loss screen open.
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

        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_menu")
        {
            // Coins picked up in the run are credited before leaving, under Level for survive runs
            // and Arcade otherwise. Zeroing TakedCoins keeps them from being credited again.
            DataStorage.Player.GainReward(ResType.Coin, GameData.TakedCoins, GameData.IsSurvive ? ResPlace.Level : ResPlace.Arcade);
            GameData.TakedCoins = 0;
            Saver.DoSave();

            InterimContext.LoadScene("menu");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
