/*
 * Handles the level-lost screen: on show it logs a "lose_" analytics event and switches the music;
 * restart sets the level up again, and menu pops screens back to the map.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Stores;

class EndLoseWnd : GuiScreen
{

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if ("btn_restart" == btn)
        {
            // Restart sets up the same level with the player's selected flyer before closing this
            // screen.
            GameContext.Controller.Setup(GameContext.Instance.Level, DataStorage.Flyers[DataStorage.Player.Flyer]);

            Manager.MoveScreenBack("");
        }
        else if ("btn_menu" == btn)
        {
            // The window is hidden first, then screens are popped until the current one is named
            // "map"; if the map is never reached, the loop does not end.
            Visible = false;

            while (Manager.CurScreen.name != "map")
            {
                Manager.MoveScreenBack("");
            }
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();

        Analytics.CustomEvent("lose_" + GameData.LevelData.Name);

        GameContext.Instance.SwitchMusic(false);
    }

}
