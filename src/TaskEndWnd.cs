/*
 * Ends an arcade task run: on show it credits the coins taken, marks the player's arcade task
 * complete if achievements confirm it, and shows the win or lose caption and buttons. Winning goes
 * back to the menu scene with a ReturnScreen that opens the task list and then this task's reward
 * screen; the double button does this only after a video, which sets the flag the reward screen
 * reads. Losing restarts through the game window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

class TaskEndWnd : GuiScreen
{
    private ProgressTaskView _task;
    private Animatroller _winCaption;
    private Animatroller _loseCaption;

    private Button _winButton;
    private Button _winDoubleButton;
    private Button _loseButton;

    protected override void OnStart()
    {
        base.OnStart();

        _task = GetChild<ProgressTaskView>("item");
        _winCaption = GetChild<Animatroller>("txt_win");
        _loseCaption = GetChild<Animatroller>("txt_lose");
        _winButton = GetChild<Button>("btn_get");
        _winDoubleButton = GetChild<Button>("btn_getDouble");
        _loseButton = GetChild<Button>("btn_restart");
    }

    protected override void OnShow()
    {
        base.OnShow();

        // Coins are credited on each show, whether the task was won or lost.
        DataStorage.Player.GainReward(ResType.Coin, GameData.TakedCoins, ResPlace.Race);

        var succ = GameContext.Controller.Achiev.IsComplete(GameData.UserArcadeTask.Task.Value);
        if (succ)
        {
            GameData.UserArcadeTask.IsComplete = true;
        }

        _task.Setup(GameData.UserArcadeTask, true);

        _winCaption.Visible = succ;
        _loseCaption.Visible = !succ;

        _winButton.gameObject.SetActive(succ);
        _winDoubleButton.gameObject.SetActive(succ);
        _loseButton.gameObject.SetActive(!succ);

        // The double flag is reset to 0 here; only the video below sets it to 1.
        PlayerPrefs.SetInt("TaldaTo_TaskDouble", 0);
        Saver.DoSave();
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_home")
        {
            MenuContext.ReturnScreen = "task";
            InterimContext.LoadScene("menu");
        }
        else if (btn == "btn_get")
        {
            PlayerPrefs.SetInt("TaldaTo_TaskDouble", 0);
            // The return string names the task screen, then the reward screen with tag arcade and
            // this task's index, e.g. "task;task_reward arcade 2".
            MenuContext.ReturnScreen = "task;task_reward arcade " + DataStorage.Player.ArcadeTasks.IndexOf(GameData.UserArcadeTask);
            InterimContext.LoadScene("menu");
        }
        else if (btn == "btn_getDouble")
        {
            Action callback = () =>
            {
                PlayerPrefs.SetInt("TaldaTo_TaskDouble", 1);
                MenuContext.ReturnScreen = "task;task_reward arcade " + DataStorage.Player.ArcadeTasks.IndexOf(GameData.UserArcadeTask);
                InterimContext.LoadScene("menu");
            };
            // A failed video does nothing, leaving the player on this screen.
            Action failcallback = () =>
            {
            };
            PrileTor.instance.ShowVideo(callback, failcallback, "视频");
        }
        else if (btn == "btn_restart")
        {
            ((GameWnd)Manager.GetScreen("game")).OnLoose(LooseItemType.Restart);
            Manager.MoveScreenBack("game");
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
