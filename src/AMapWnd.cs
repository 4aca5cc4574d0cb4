/*
 * Shows the arcade map summary: finished tasks, the share of levels cleared in order, and the best
 * arcade score. The arcade button clears the mission and task, then loads the arcade scene with
 * neither set.
 */
using UnityEngine;
using UnityEngine.UI;

class AMapWnd : GuiScreen
{
    private Text _taskCount;
    private Text _bestScore;
    private Text _missionProgress;

    protected override void OnStart()
    {
        base.OnStart();

        _taskCount = GetChild<Text>("txt_task_col");
        _bestScore = GetChild<Text>("txt_score");
        _missionProgress = GetChild<Text>("txt_progress");
    }

    protected override void OnShow()
    {
        base.OnShow();

        DataStorage.Player.UpdateALevelStarsVal();

        var val = 0;

        // In survive mode a task counts once its progress reaches its value; otherwise arcade
        // tasks with a zero timer are counted.
        if (DataLoader.IsSurvive)
        {
            for (int i = 0; i < DataStorage.Player.Tasks.Count; i++)
                if (DataStorage.Player.Tasks[i].Progress >= DataStorage.Player.Tasks[i].Value) val++;
        }
        else
            for (int i = 0; i < DataStorage.Player.ArcadeTasks.Count; i++)
                if (DataStorage.Player.ArcadeTasks[i].Timer == 0) val++;
        _taskCount.text = val.ToString();

        val = 0;
        for (int i = 0; i < ALevelStorage.Levels.Count; i++)
        {
            // Counting stops at the first level without positive scores, so cleared levels after a
            // gap don't count. For example, 7 of 20 cleared in a row shows 35%.
            if (DataStorage.Player.GetAScores(ALevelStorage.Levels[i].Name).Scores <= 0) break;
            val++;
        }
        _missionProgress.text = Mathf.RoundToInt((val * 100f) / ALevelStorage.Levels.Count) + "%";

        if (_bestScore != null)
        {
            LevelScores sc = DataStorage.Player.GetScores("arcade");
            _bestScore.text = string.Format(Lang.Get("txt_val_score"), sc.Scores);
        }
    }

    protected override void OnBtnClick(string btn, ClickAction action)
    {
        if (btn == "arcade")
        {
            Debug.Log("ArcadeMission = null 1");
            Debug.Log("ArcadeTask = null 1");
            GameData.ArcadeTask = null;
            GameData.ArcadeMission = null;
            InterimContext.LoadScene("arcade");
        }
        else base.OnBtnClick(btn, action);
    }
}
