/// <summary>
/// Определяет, какой конец игры отобразить: случайный или уровневый.
/// </summary>
class EndPopup : GuiScreen
{
    /// <summary>
    /// The three child nodes are looked up once in OnStart. OnShow and ShowResult use them, so
    /// OnStart must run before the popup is first shown.
    /// </summary>
    private  NodeEnd _nodeEnd;
    private  NodeEndTask _taskEnd;
    private  NodeEndMissionResult _missionResult;

    protected override void OnStart()
    {
        base.OnStart();
        _nodeEnd = GetNode<NodeEnd>();
        _taskEnd = GetNode<NodeEndTask>();
        _missionResult = GetNode<NodeEndMissionResult>();
    }

    protected override void OnShow()
    {
        base.OnShow();
        // Car sounds stay paused while the end popup is shown.
        GameContext.Controller.CarsSoundPause(true);
        if (GameData.ArcadeMission != null)
        {
            // In a mission, a run that has already used a continue goes straight to the result,
            // and a run with no continues opens node_mission_end.
            if (GameData.ContinueCounter > 0)
            {
                ShowResult();
            }
            else
            {
                ShowNode("node_mission_end");

            }
        }
        else
        if (GameData.LevelData == null)
            ShowNode(_nodeEnd, "");
        else
            // в игре уровня - отображаем очки заданий.
            ShowNode(_taskEnd, "");

        // Временное легкое сохранения очков для того, чтобы исключить вылет во время отображения
        // экрана поражения.
        TempSaveScores();
    }

    /// <summary>
    /// Hides both loss nodes, then picks the record screen or the plain result. The record screen
    /// needs an ArcadeController and a score at least equal to the one stored under the same key.
    /// On that path the full score is also stored, saved and synced.
    /// </summary>
    public void ShowResult()
    {
        _nodeEnd.Visible = false;
        _taskEnd.Visible = false;

        string name;
        // The storage key must match the one in TempSaveScores: the level name, "arcade", or
        // "survivel" plus the set. For example, set 2 gives "survivel2".
        if (GameData.LevelData != null)
        {
            name = GameData.LevelData.Name;
        }
        else if (DataLoader.IsArcade)
        {
            name = "arcade";
        }
        else
        {
            name = "survivel" + GameData.Set;
        }


        // TempSaveScores has already stored Scores - 1 whenever the run beat the record, so this
        // at-least test still passes. For example, 500 points over a stored 480 are first saved as
        // 499; then 500 >= 499 shows node_best and saves 500.
        if (GameData.Scores >= DataStorage.Player.GetScores(name).Scores &&
              GameContext.Controller as ArcadeController != null)
        {
            ShowNode("node_best");
            // В показе кнопки таблицы рейтинга еще делаем одно сохранение рекорда.
            DataStorage.Player.SaveScores(
                  name, GameData.Scores, 0, false, GameData.ContinueCounter,
                  GameData.TakedCoins, (GameContext.Controller as ArcadeController).Blocks);
            Saver.DoSave();
            DataStorage.Player.SyncScores();
        }
        else
        {
            if(GameData.ArcadeMission!= null)
            {
                ShowNode("node_mission_result");

            }
            else
            ShowNode("node_result");
        }
    }

    /// <summary>
    /// Временное сохранение очков для рекорда на случай вылета после завершения игры.
    /// У очков в этом случае отнимается 1 очко.
    /// </summary>
    private void TempSaveScores()
    {
        if (!(GameContext.Controller is ArcadeController controller))
        {
            return;
        }

        string name;
        if (GameData.LevelData != null)
        {
            name = GameData.LevelData.Name;
        }
        else if (DataLoader.IsArcade)
        {
            name = "arcade";
        }
        else
        {
            name = "survivel" + GameData.Set;
        }


        // Storing one less keeps the later check in ShowResult true. When ShowResult already ran
        // inside OnShow (a mission with continues), the full score is stored, so 499 >= 500 fails
        // and the record is not lowered.
        int score = GameData.Scores - 1;
        if (score >= DataStorage.Player.GetScores(name).Scores)
        {
            DataStorage.Player.SaveScores(
                  name, score, 0, false, GameData.ContinueCounter,
                  GameData.TakedCoins, controller.Blocks);
            Saver.DoSave();
            DataStorage.Player.SyncScores();
        }
    }
}
