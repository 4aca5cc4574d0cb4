/*
 * Pays a finished task's jem reward as soon as the screen is shown: the tag chooses arcade or
 * classic tasks and ShowParam is the index. The task slot is cleared with a timer 14400 past
 * Helper.TimeStamp, and the reward is doubled when the video flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

class TaskRewardWnd : GuiScreen
{
    private Text _reward;

    protected override void OnStart()
    {
        base.OnStart();
        _reward = GetChild<Text>("txt_reward_jem");
    }

    protected override void OnShow()
    {
        base.OnShow();

        int reward = 0;

        if (ShowTag == "arcade")
        {
            var task = DataStorage.Player.ArcadeTasks[ShowParam];
            // The reward is read before the task model is replaced, since the new model would lose
            // it.
            reward = task.Task.Reward;
            task.Timer = Helper.TimeStamp + 14400;
            task.Task = new ArcadeTaskModel();
            task.Task.Type = ArcadeTaskType.None;
            task.IsComplete = false;
            DataStorage.Player.TaskCounter++;
        }
        else
        {
            var task = DataStorage.Player.Tasks[ShowParam];
            reward = task.Reward;
            task.Timer = Helper.TimeStamp + 14400;
            task.Type = TaskType.None;
        }

        // Doubled only when the task end screen's video set the flag; it is spent here, and a key
        // never set means no double.
        if (PlayerPrefs.GetInt("TaldaTo_TaskDouble", 0) == 1)
        {
            reward *= 2;
        }
        PlayerPrefs.SetInt("TaldaTo_TaskDouble", 0);

        DataStorage.Player.GainReward(ResType.Jem, reward, ResPlace.Task);
        Saver.DoSave();

        _reward.text = "+" + reward;
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "btn_next")
        {
            // Inside the menu scene the screen steps back; from any other scene it loads the menu.
            if (gameObject.scene.name == "menu")
            {
                DelayedMoveBack();
            }
            else
            {
                InterimContext.LoadScene("menu");
            }
        }
        else
        {
            base.OnBtnClick(btn, action);
        }
    }
}
