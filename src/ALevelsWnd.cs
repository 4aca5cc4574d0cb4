/*
 * Lists every arcade mission level. On show it refreshes the star total, resizes the item pool to
 * the level count, binds each item to its level and scrolls toward the current one. An item's play
 * event stores that mission and loads the arcade scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

class ALevelsWnd : GuiScreen
{
    private readonly List<ALevelItem> _pool = new List<ALevelItem>();
    private ALevelItem _sample;

    private ScrollRect _scroller;

    private Text _starsVal;

    protected override void OnStart()
    {
        base.OnStart();

        _sample = GetChild<ALevelItem>("item");
        _starsVal = GetChild<Text>("txt_stars_count");
        _scroller = GetChild<ScrollRect>("fon");
    }

    protected override void OnShow()
    {
        base.OnShow();

        DataStorage.Player.UpdateALevelStarsVal();
        _starsVal.text = DataStorage.Player.ALevelStars.ToString();

        Helper.ResizePool(_pool, _sample, ALevelStorage.Levels.Count, OnCreateLevelItem);

        // Starts at Count, so with no current item the scroller goes to position 1. With 20 levels
        // and item 5 current, it goes to 5 / 20 = 0.25.
        var cur = ALevelStorage.Levels.Count;
        for (int i = 0; i < ALevelStorage.Levels.Count; i++)
        {
            _pool[i].Setup(ALevelStorage.Levels[i]);
            if (_pool[i].IsCurrent) cur = i;
        }

        _scroller.horizontalNormalizedPosition = (float)cur / ALevelStorage.Levels.Count;
    }

    private void OnCreateLevelItem(ALevelItem item)
    {
        item.OnPlay += OnPlay;
    }

    private void OnPlay(ALevelItem item)
    {
        Debug.Log("ArcadeMission = 2");
        Debug.Log("ArcadeTask = null 2");
        GameData.ArcadeTask = null;
        GameData.ArcadeMission = item.Model;
        InterimContext.LoadScene("arcade");
    }
}
