/*
 * Shows a leaderboard panel. Each show rebuilds the rows, fades the panel in from alpha 0 to 1
 * over 0.6, and runs CmdLogin with Refresh passed as its callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

class Top100Wnd : GuiScreen
{
    readonly List<MenuPlayerItem> _pool = new List<MenuPlayerItem>(100);

    private MenuPlayerItem _sample;
    private MenuPlayerItem _player;
    private GridLayoutGroup _grid;
    private ScrollRect _scroller;
    private CanvasGroup _group;
    private Image _black;
    private CanvasGroup _content;

    private bool _isAdmin;

    protected override void OnStart()
    {
        base.OnStart();

        _sample = GetChild<MenuPlayerItem>("player");
        _player = GetChild<MenuPlayerItem>("player_select");
        _group = GetChild<CanvasGroup>("fon");
        _black = GetChild<Image>("black");
        _grid = GetChild<GridLayoutGroup>("content");
        _scroller = GetChild<ScrollRect>("fon");
        _content = GetChild<CanvasGroup>("content");
    }

    protected override void OnShow()
    {
        base.OnShow();

        _isAdmin = DataStorage.Player.Vid == "1000000000000001" ||
            DataStorage.Player.Vid == "1000000000000002" ||
            DataStorage.Player.Vid == "1000000000000003";

        Refresh();

        // Alpha is reset before the tween, so every show starts the fade from fully transparent.
        _group.alpha = 0;
        new TweenFade(0.6f, _group, 1).DoAlive();

        new CmdLogin(Refresh).DoIt();
    }

    private void Refresh()
    {
        // Refresh hides the player's own row and sizes the row pool to len, which is set to 0.
        _player.Visible = false;

        int len = 0;

        Helper.ResizePool(_pool, _sample, len);
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_share")
        {
            Helper.ShareScreen();
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
