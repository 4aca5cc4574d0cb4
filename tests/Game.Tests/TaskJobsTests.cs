/*
 * Builds each screen's object tree by hand from the child names the screens look up, starts it
 * under a ScreenManager, and clicks buttons to check daily tasks, arcade tasks and missions.
 * Outcomes are read from the shared player model and GameData, which each test sets directly
 * before building. Dispose destroys the built root and switches the loader back to survival data.
 * SceneAfterInterim lets the real interim scene run and reports which scene it asks for next, with
 * stub builders so nothing is built. The later tests call PlayerModel and AchievController
 * directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Jobs 13-15: daily tasks, arcade tasks and arcade missions, through their screens, and the
/// draw, completion and star rules they rest on.
/// </summary>
[Collection("game")]
public class TaskJobsTests : IDisposable
{
    /// <summary>
    /// Short aliases for the UI component types added to most built children.
    /// </summary>
    static readonly Type T = typeof(Text), I = typeof(Image), B = typeof(Button);
    /// <summary>
    /// Root of the context passed to Start; stays null in tests that never call Start.
    /// </summary>
    GameObject _root;

    public void Dispose()
    {
        if (_root != null)
        {
            UnityEngine.Object.DestroyImmediate(_root);
        }
        // Runs after every test, since several switch the shared loader to arcade data.
        DataLoader.SwitchToSurvive();
    }

    static PlayerModel P => DataStorage.Player;

    static long Now => Helper.TimeStamp;

    /// <summary>
    /// Parents with worldPositionStays false so the child keeps a default local transform, then
    /// adds each given component.
    /// </summary>
    static GameObject N(GameObject parent, string name, params Type[] types)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (var t in types)
        {
            go.AddComponent(t);
        }
        return go;
    }

    static void Kids(GameObject parent, Type type, params string[] names)
    {
        foreach (var n in names)
        {
            N(parent, n, type);
        }
    }

    /// <summary>
    /// Fills a non-public instance field by reflection on the object's runtime type; a wrong name
    /// makes GetField return null and the call throw.
    /// </summary>
    static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(o, value);
    }

    /// <summary>
    /// Activates the context built inactive under a ScreenManager and runs its Start, which shows
    /// the first screen.
    /// </summary>
    ScreenManager Start(GameObject ctx)
    {
        // Stored first so Dispose can destroy the tree even if a later assertion fails.
        _root = ctx;
        // Clears earlier errors so tests that expect Debug.Errors to be empty see only this
        // context's.
        Debug.Errors.Clear();
        var m = ctx.AddComponent<ScreenManager>();
        // Activated only after ScreenManager is added, so it starts with every screen already
        // built beneath it.
        ctx.SetActive(true);
        EngineHost.Frame();
        return m;
    }

    static GameObject Context()
    {
        var ctx = new GameObject("ctx");
        // Inactive so no component wakes before the whole tree is built.
        ctx.SetActive(false);
        return ctx;
    }

    /// <summary>
    /// The task list (current) with its sample card and delete node, the reward screen, the
    /// message box and the shortfall popup.
    /// </summary>
    TasksWnd TaskList(out ScreenManager m)
    {
        var ctx = Context();
        var wnd = N(ctx, "task", typeof(TasksWnd));
        var item = N(wnd, "item", typeof(TaskItem));
        var empty = N(item, "fon_lock", typeof(EmptyTaskView));
        N(empty, "txt_time", T);
        N(empty, "btn_get", B);
        var card = N(item, "fon_unlock", typeof(ProgressTaskView));
        Kids(card, T, "txt_progress", "txt_progress_complete", "txt_desc");
        Kids(card, I, "icon", "btn_get_lock");
        Kids(card, B, "btn_get", "btn_play", "btn_close");
        N(N(card, "reward", typeof(RewardItem)), "txt_reward_val", T);
        var del = N(wnd, "node_task_delete", typeof(DeleteTaskWnd));
        N(del, "btn_delete", B);
        // Starts hidden; a card's btn_close is what shows it.
        del.SetActive(false);
        // Registered as the list's node so GetNode<DeleteTaskWnd> finds it.
        wnd.GetComponent<TasksWnd>().Nodes = new[] { del };
        N(N(ctx, "task_reward", typeof(TaskRewardWnd)), "txt_reward_jem", T);
        var msg = N(ctx, "message", typeof(MsgWnd));
        Kids(msg, T, "txt_desc", "txt_yes", "txt_no");
        Kids(msg, B, "btn_yes", "btn_no", "btn_ok");
        var ne = N(ctx, "not_enough", typeof(NotEnoughtWnd));
        Kids(ne, T, "txt_val", "txt_ribbon");
        N(ne, "icon", I);
        m = Start(ctx);
        return wnd.GetComponent<TasksWnd>();
    }

    /// <summary>
    /// Skips the sample card named item, so index i is the i-th slot made from it and matches the
    /// i-th task in the player's list.
    /// </summary>
    static TaskItem Slot(TasksWnd w, int i) =>
        w.GetComponentsInChildren<TaskItem>(true).Where(x => x.name != "item").ElementAt(i);

    static ProgressTaskView Card(TasksWnd w, int i) => Slot(w, i).GetChild<ProgressTaskView>("fon_unlock");

    /// <summary>
    /// Needs 5 to complete and pays 2 jems, so progress 5 makes a claimable task; the timer matters
    /// for empty slots.
    /// </summary>
    static UserTask Daily(TaskType type, int progress = 0, long timer = 0) =>
        new UserTask { Type = type, Value = 5, Reward = 2, Progress = progress, Timer = timer };

    /// <summary>
    /// Needs 10, pays 1 jem and names the level task0.
    /// </summary>
    static UserArcadeTask Arcade(ArcadeTaskType type, bool complete = false, long timer = 0) =>
        new UserArcadeTask { Task = new ArcadeTaskModel { Type = type, Value = 10, Reward = 1, Level = "task0" }, IsComplete = complete, Timer = timer };

    static bool Shown(ExtMonoBeh root, string name) => root.GetChild<Transform>(name).gameObject.activeSelf;

    static string Text(ExtMonoBeh root, string name) => root.GetChild<Text>(name).text;

    /// <summary>
    /// Plays the real interim scene and returns the scene it then loads; the builders are left as
    /// no-ops.
    /// </summary>
    static string SceneAfterInterim()
    {
        // Set by whichever stub builder the interim scene triggers; the loop stops at the first.
        string loaded = null;
        var scenes = new[] { "menu", "runner", "arcade" };
        EngineHost.RegisterScene("interim", () => new GameObject("interim").AddComponent<InterimContext>());
        foreach (var s in scenes)
        {
            EngineHost.RegisterScene(s, () => loaded = s);
        }
        // At most 200 frames for the interim scene to request its next scene.
        for (int i = 0; i < 200 && loaded == null; i++)
        {
            EngineHost.Frame();
        }
        // Resets every builder, interim included, to a no-op so later frames rebuild nothing.
        foreach (var s in scenes.Append("interim"))
        {
            EngineHost.RegisterScene(s, () => { });
        }
        Assert.Empty(Debug.Errors);
        return loaded;
    }

    [Fact]
    public void ClaimingACompletedDailyTaskGrantsItsJemsAndEmptiesTheSlotForFourHours()
    {
        DataLoader.SwitchToSurvive();
        // A value of 0 leaves the claim undoubled, so the reward is the task's own 2 jems.
        PlayerPrefs.SetInt("TaldaTo_TaskDouble", 0);
        // Only the middle task has progress equal to its value of 5, so only its card shows
        // btn_get.
        P.Tasks = new List<UserTask> { Daily(TaskType.DodgeBike), Daily(TaskType.DodgeBus, 5), Daily(TaskType.DodgeCar) };
        var w = TaskList(out var m);
        Assert.False(Shown(Card(w, 0), "btn_get"));
        Assert.True(Shown(Card(w, 1), "btn_get"));
        int jems = P.Jems;

        Ui.Click(Card(w, 1), "btn_get");

        var reward = Assert.IsType<TaskRewardWnd>(m.CurScreen);
        Assert.Equal("+2", Text(reward, "txt_reward_jem"));
        Assert.Equal(jems + 2, P.Jems);
        Assert.Equal(TaskType.None, P.Tasks[1].Type);
        // Four hours is 14400 seconds; the lower bound allows up to two seconds between the claim
        // and reading Now.
        Assert.InRange(P.Tasks[1].Timer, Now + 14398, Now + 14400);
        Assert.Equal(TaskType.DodgeBike, P.Tasks[0].Type);
    }

    [Fact]
    public void DeletingADailyTaskAfterConfirmingEmptiesItsSlotForHalfAnHour()
    {
        DataLoader.SwitchToSurvive();
        P.Tasks = new List<UserTask> { Daily(TaskType.DodgeBike), Daily(TaskType.DodgeBus), Daily(TaskType.DodgeCar) };
        var w = TaskList(out _);

        Ui.Click(Card(w, 2), "btn_close");
        var del = w.GetNode<DeleteTaskWnd>();
        Assert.True(del.Visible);
        // ShowParam carries the index of the slot whose btn_close was pressed.
        Assert.Equal(2, del.ShowParam);
        Ui.Click(del, "btn_delete");
        // Twenty frames let the node hide and the slot refresh before the checks.
        EngineHost.Frames(20);

        Assert.Empty(Debug.Errors);
        Assert.False(del.Visible);
        Assert.Equal(TaskType.None, P.Tasks[2].Type);
        // Half an hour is 1800 seconds, with the same two-second allowance.
        Assert.InRange(P.Tasks[2].Timer, Now + 1798, Now + 1800);
        Assert.True(Slot(w, 2).GetChild<EmptyTaskView>("fon_lock").Visible);
        Assert.False(Card(w, 2).Visible);
        Assert.Equal(TaskType.DodgeBus, P.Tasks[1].Type);
    }

    [Fact]
    public void SpeedingUpAnEmptySlotAsksForTheMissingCoinsThenPaysAndDrawsATask()
    {
        DataLoader.SwitchToSurvive();
        int price = DataStorage.Params.TaskSpeedupPrice;
        // Leaves exactly 100 coins, so a price above 100 falls short by price - 100.
        P.Pay(ResType.Coin, P.Coins - 100, ResPlace.Task);
        P.Tasks = new List<UserTask> { Daily(TaskType.DodgeBike), Daily(TaskType.None, 0, Now + 1000), Daily(TaskType.DodgeCar) };
        var w = TaskList(out var m);
        var empty = Slot(w, 1).GetChild<EmptyTaskView>("fon_lock");
        Assert.True(empty.Visible);

        Ui.Click(empty, "btn_get");
        var shortfall = Assert.IsType<NotEnoughtWnd>(m.CurScreen);
        Assert.Equal("coin", shortfall.ShowTag);
        Assert.Equal(price - 100, shortfall.ShowParam);
        // Backing out of the popup must leave the slot empty and charge nothing.
        m.MoveScreenBack();
        Assert.Equal(TaskType.None, P.Tasks[1].Type);

        // Coins become price + 100, so paying the price leaves 100.
        P.AddCoins(price);
        Ui.Click(empty, "btn_get");
        // With enough coins the click asks for confirmation instead of paying at once.
        Assert.Equal("txt_speedup", Assert.IsType<MsgWnd>(m.CurScreen).ShowTag);
        Ui.Click(m.CurScreen, "btn_yes");

        Assert.Same(w, m.CurScreen);
        Assert.Equal(100, P.Coins);
        // The drawn task may not copy a type another slot holds.
        Assert.DoesNotContain(P.Tasks[1].Type, new[] { TaskType.None, TaskType.DodgeBike, TaskType.DodgeCar });
        Assert.True(Card(w, 1).Visible);
    }

    [Fact]
    public void AnEmptyDailySlotDrawsANewTaskOnceItsTimerRunsOut()
    {
        DataLoader.SwitchToSurvive();
        P.Tasks = new List<UserTask> { Daily(TaskType.DodgeBike), Daily(TaskType.None, 0, Now + 1000), Daily(TaskType.DodgeCar) };
        var w = TaskList(out _);
        // A frame while the timer is still ahead must not refill the slot.
        EngineHost.Frame();
        Assert.Equal(TaskType.None, P.Tasks[1].Type);

        // Moving the timer into the past lets the next frame's check draw a task.
        P.Tasks[1].Timer = Now - 1;
        EngineHost.Frame();

        Assert.DoesNotContain(P.Tasks[1].Type, new[] { TaskType.None, TaskType.DodgeBike, TaskType.DodgeCar });
        Assert.Empty(Debug.Errors);
        Assert.True(Card(w, 1).Visible);
        Assert.False(Slot(w, 1).GetChild<EmptyTaskView>("fon_lock").Visible);
    }

    /// <summary>
    /// Fails on a first-commit fault: TaskItem.Setup hides the progress view after the empty
    /// view's Setup has refilled the slot and shown it (TaskItem.cs:94-95, 111-112).
    /// </summary>
    [Fact]
    public void OpeningTheListWithAnExpiredEmptySlotShowsItsNewTask()
    {
        DataLoader.SwitchToSurvive();
        // Slot 0 is empty with a timer already past, so opening the list has to draw for it and
        // show the card.
        P.Tasks = new List<UserTask> { Daily(TaskType.None, 0, Now - 1), Daily(TaskType.DodgeBike), Daily(TaskType.DodgeCar) };
        var w = TaskList(out _);

        Assert.NotEqual(TaskType.None, P.Tasks[0].Type);
        Assert.True(Card(w, 0).Visible);
    }

    /// <summary>
    /// Fails on a first-commit fault: the daily loop of PlayerModel.UpdateTasks refills every empty
    /// slot whatever its Timer (PlayerModel.cs:219), unlike the arcade loop.
    /// </summary>
    [Fact]
    public void RefillingDailySlotsLeavesTheOnesStillWaitingEmpty()
    {
        // The first slot's timer is past; the second's is still ahead.
        P.Tasks = new List<UserTask> { Daily(TaskType.None, 0, Now - 1), Daily(TaskType.None, 0, Now + 1000), Daily(TaskType.DodgeCar) };

        P.UpdateTasks();

        Assert.NotEqual(TaskType.None, P.Tasks[0].Type);
        Assert.Equal(TaskType.None, P.Tasks[1].Type);
    }

    [Fact]
    public void PlayingAnArcadeTaskMakesItTheRunAndLoadsTheRunner()
    {
        DataLoader.SwitchToArcade();
        P.ArcadeTasks = new List<UserArcadeTask> { Arcade(ArcadeTaskType.DodgeCar), Arcade(ArcadeTaskType.TakeCoins), Arcade(ArcadeTaskType.UseNitro) };
        var w = TaskList(out _);
        Assert.True(Shown(Card(w, 0), "btn_play"));
        Assert.False(Shown(Card(w, 0), "btn_get"));
        // Set beforehand so the test can see that choosing a task clears it.
        GameData.ArcadeMission = ALevelStorage.Levels[0];

        Ui.Click(Card(w, 0), "btn_play");

        Assert.Same(P.ArcadeTasks[0], GameData.UserArcadeTask);
        Assert.Equal("task0", GameData.ArcadeTask.Name);
        // The test sets no distance, so 2000 comes from the level loaded under the name task0.
        Assert.Equal(2000, GameData.ArcadeTask.Dist);
        Assert.Null(GameData.ArcadeMission);
        Assert.Equal("runner", SceneAfterInterim());
    }

    [Fact]
    public void ClaimingACompletedArcadeTaskGrantsDoubledJemsCountsItAndEmptiesTheSlot()
    {
        DataLoader.SwitchToArcade();
        // A value of 1 doubles the next claim, so the 1-jem reward pays 2.
        PlayerPrefs.SetInt("TaldaTo_TaskDouble", 1);
        P.ArcadeTasks = new List<UserArcadeTask> { Arcade(ArcadeTaskType.DodgeCar), Arcade(ArcadeTaskType.TakeCoins, true), Arcade(ArcadeTaskType.UseNitro, true) };
        var w = TaskList(out var m);
        Assert.True(Shown(Card(w, 1), "btn_get"));
        Assert.False(Shown(Card(w, 1), "btn_play"));
        int jems = P.Jems, counter = P.TaskCounter;

        Ui.Click(Card(w, 1), "btn_get");

        var reward = Assert.IsType<TaskRewardWnd>(m.CurScreen);
        // The reward screen gets the tag arcade and the task's reward of 1.
        Assert.Equal(("arcade", 1), (reward.ShowTag, reward.ShowParam));
        Assert.Equal(jems + 2, P.Jems);
        Assert.Equal(counter + 1, P.TaskCounter);
        var slot = P.ArcadeTasks[1];
        Assert.Equal((ArcadeTaskType.None, false), (slot.Task.Type, slot.IsComplete));
        Assert.InRange(slot.Timer, Now + 14398, Now + 14400);

        // The doubled claim spent the video's double: the next claim from the list is not doubled.
        m.MoveScreenBack();
        Ui.Click(Card(w, 2), "btn_get");
        // 3 is 2 from the doubled first claim plus 1 from the second.
        Assert.Equal(jems + 3, P.Jems);
    }

    /// <summary>
    /// Builds one mission view with its number, any extra children and a reward subtree whose
    /// private node fields are filled by reflection.
    /// </summary>
    static void MissionView(GameObject item, string name, Type type, params (string, Type)[] extra)
    {
        var v = N(item, name, type);
        N(v, "number", I);
        N(v, "txt_number", T);
        foreach (var (n, t) in extra)
        {
            N(v, n, t);
        }
        // Lock and current views get a required node in _required; the unlock view gets none.
        if (type != typeof(MissionUnlockView))
        {
            Set(v.GetComponent<ExtMonoBeh>(), "_required", N(v, "required"));
        }
        var r = N(v, "reward", I, typeof(MissionRewardView));
        Kids(r, T, "txt_res_coin_val", "txt_res_jem_val");
        foreach (var f in new[] { "_fly", "_coins", "_jem", "_stars" })
        {
            Set(r.GetComponent<MissionRewardView>(), f, N(r, f));
        }
    }

    [Fact]
    public void PlayingAMissionNeedsThePreviousMissionPlayedAndTheRequiredStars()
    {
        var ctx = Context();
        var wnd = N(ctx, "missions", typeof(ALevelsWnd));
        N(wnd, "txt_stars_count", T);
        N(wnd, "fon", typeof(ScrollRect));
        var item = N(wnd, "item", B, typeof(ALevelItem));
        MissionView(item, "lock_progress", typeof(MissionLockView), ("txt_stars_val", T), ("lock", I));
        MissionView(item, "unlock", typeof(MissionUnlockView), ("btn_play", B));
        MissionView(item, "current", typeof(MissionCurrentView), ("txt_stars_val", T), ("btn_play", B));
        // No scores at all, so the second mission's predecessor is unplayed.
        P.AScores = new List<ALevelScores>();
        GameData.ArcadeMission = null;
        // Non-null so the test can see that starting a mission clears it.
        GameData.ArcadeTask = new LevelModel();
        var m = Start(ctx);
        var second = wnd.GetComponentsInChildren<ALevelItem>(true).Where(x => x.name != "item").ElementAt(1);

        Ui.Click(second, "btn_play");
        Assert.Null(GameData.ArcadeMission);

        // A score of 5 counts mission 1 as played and makes mission 2 current, but gives too few
        // stars to open it.
        P.AScores.Add(new ALevelScores { Name = "1", Scores = 5 });
        // Switching to the screen again refreshes the items from the changed scores.
        m.SwitchScreen("missions");
        Assert.True(second.IsCurrent);
        Ui.Click(second, "btn_play");
        Assert.Null(GameData.ArcadeMission);

        // At 10 the first mission gives 2 stars, enough for the second.
        P.AScores[0].Scores = 10;
        m.SwitchScreen("missions");
        Assert.Equal("2", Text(wnd.GetComponent<ALevelsWnd>(), "txt_stars_count"));
        Ui.Click(second, "btn_play");

        Assert.Same(ALevelStorage.Levels[1], GameData.ArcadeMission);
        Assert.Null(GameData.ArcadeTask);
        Assert.Equal("arcade", SceneAfterInterim());
    }

    [Fact]
    public void WinningAMissionBanksCoinsAndStarsAndItsCoinRewardIsGrantedOnce()
    {
        // Saved and restored in finally because the test forces this value to 1.
        int rrr = PlayerPrefs.GetInt("TaldaTo_RRR_IsShow", 0);
        PlayerPrefs.SetInt("TaldaTo_RRR_IsShow", 1);
        try
        {
            var ctx = Context();
            var win = N(ctx, "mission_end", typeof(ALevelWinWnd)).GetComponent<ALevelWinWnd>();
            Kids(win.gameObject, I, "star0", "star1", "star2");
            Kids(win.gameObject, B, "btn_reward", "btn_restart");
            N(win.gameObject, "txt_reward", T);
            win._bkgstars = N(win.gameObject, "bkgstars");
            win._bkgspecial = N(win.gameObject, "bkgspecial");
            var rw = N(ctx, "mission_reward", typeof(ALevelRewardWnd)).GetComponent<ALevelRewardWnd>();
            Kids(rw.gameObject, T, "txt_reward_jem", "txt_reward_coin");
            rw.Nodes = new[] { N(rw.gameObject, "coin"), N(rw.gameObject, "jem") };
            P.AScores = new List<ALevelScores>();
            // Mission index 2 is stored in scores under the name 3.
            GameData.ArcadeMission = ALevelStorage.Levels[2];
            // The win screen banks these 7 coins and saves 11 as the score, which lights two of
            // the three stars.
            GameData.TakedCoins = 7;
            GameData.TakedStars = 11;
            int coins = P.Coins;
            var m = Start(ctx);

            Assert.Same(win, m.CurScreen);
            Assert.Equal(coins + 7, P.Coins);
            Assert.Equal(11, P.GetAScores("3").Scores);
            Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(i => win.GetChild<Image>("star" + i).enabled));
            // The first restart click shows the mission's one-time reward of 200 coins instead of
            // restarting.
            Ui.Click(win, "btn_restart");

            Assert.Same(rw, m.CurScreen);
            Assert.Equal(coins + 207, P.Coins);
            Assert.True(rw.GetNode("coin").activeSelf);
            Assert.False(rw.GetNode("jem").activeSelf);
            Assert.Equal("+200", Text(rw, "txt_reward_coin"));
            Assert.True(P.GetAScores("3").Rewarded);

            // A second win with no stars must leave the saved best at 11.
            GameData.TakedStars = 0;
            m.SwitchScreen("mission_end");
            // With the reward already marked, restart skips the reward screen.
            Ui.Click(win, "btn_restart");

            Assert.Same(win, m.CurScreen);
            Assert.Equal(1, GameData.TakedStars);
            Assert.Equal(11, P.GetAScores("3").Scores);
            // 214 is 207 plus the 7 coins banked again when the win screen reopened.
            Assert.Equal(coins + 214, P.Coins);
            Assert.Equal("missions", MenuContext.ReturnScreen);
            Assert.Equal("menu", SceneAfterInterim());
        }
        finally
        {
            PlayerPrefs.SetInt("TaldaTo_RRR_IsShow", rrr);
        }
    }

    [Fact]
    public void TaskDrawsNeverRepeatAHeldTypeAndHoldBackBigArcadeRewardsFromNewPlayers()
    {
        P.ArcadeTasks = new List<UserArcadeTask> { Arcade(ArcadeTaskType.DodgeCar), Arcade(ArcadeTaskType.TakeCoins), Arcade(ArcadeTaskType.UseNitro) };
        // Slot 0 is redrawn each round while the other two hold DodgeBike and UseUmbrella.
        P.Tasks = new List<UserTask> { Daily(TaskType.None), Daily(TaskType.DodgeBike), Daily(TaskType.UseUmbrella) };
        for (int i = 0; i < 30; i++)
        {
            P.Tasks[0] = Daily(TaskType.None);
            P.UpdateTasks();
            var t = P.Tasks[0];
            Assert.DoesNotContain(t.Type, new[] { TaskType.None, TaskType.DodgeBike, TaskType.UseUmbrella });
            // The reward must sit at the same index as the drawn value in that type's params
            // tables.
            int idx = Array.IndexOf(DataStorage.Params.Tasks[t.Type].Values, t.Value);
            Assert.Equal(DataStorage.Params.Tasks[t.Type].Rewards[idx], t.Reward);
        }

        // With TaskCounter at 3, this loop checks only that draws skip None and the held types.
        P.TaskCounter = 3;
        for (int i = 0; i < 20; i++)
        {
            P.ArcadeTasks[0] = new UserArcadeTask();
            P.UpdateTasks();
            Assert.DoesNotContain(P.ArcadeTasks[0].Task.Type, new[] { ArcadeTaskType.None, ArcadeTaskType.TakeCoins, ArcadeTaskType.UseNitro });
        }

        // A counter of 0 caps the drawn reward at 1, and a counter of 1 caps it at 2.
        foreach (var (counter, most) in new[] { (0, 1), (1, 2) })
        {
            P.TaskCounter = counter;
            for (int i = 0; i < 20; i++)
            {
                // The other two slots wait on future timers and must stay empty, so only slot 0 is
                // drawn.
                P.ArcadeTasks = new List<UserArcadeTask> { new UserArcadeTask(), Arcade(ArcadeTaskType.None, false, Now + 1000), Arcade(ArcadeTaskType.None, false, Now + 1000) };
                P.UpdateTasks();
                Assert.InRange(P.ArcadeTasks[0].Task.Reward, 1, most);
                Assert.Equal(ArcadeTaskType.None, P.ArcadeTasks[1].Task.Type);
            }
        }
    }

    [Fact]
    public void DodgesCountOnlyTheTaskCarButAdvanceDailyTasksInWholeUnits()
    {
        P.Tasks = new List<UserTask> { Daily(TaskType.DodgeCar), Daily(TaskType.DodgeScores), Daily(TaskType.UseNitro) };
        var a = new AchievController();
        // An earlier run's Nitro achievement adds nothing to the task.
        a.Setup(AchievType.Nitro);
        // The second Setup makes the DodgeCar task what Value tracks.
        a.Setup(ArcadeTaskType.DodgeCar);

        a.DodgeCar(CarType.Bus, 2.7f);
        a.DodgeCar(CarType.Car, 2.7f);
        a.UseNitro(0.15f);
        a.UseNitro(0.15f);

        // Only the Car dodge counts, so Value is 2.7 rather than 5.4.
        Assert.Equal(2.7f, a.Value);
        // 2.7 rounds to 3: complete at 3, not at 4.
        Assert.True(a.IsComplete(3));
        Assert.False(a.IsComplete(4));
        // DodgeScores reaches 4 from two dodges of 2.7, that is 2 each, not the 5.4 total.
        Assert.Equal(new[] { 1, 4, 3 }, P.Tasks.Select(t => t.Progress));
    }

    [Fact]
    public void AvoidTasksCompleteOnlyUntouchedAndCountingTasksOnTheRoundedValue()
    {
        var a = new AchievController();
        a.Setup(ArcadeTaskType.NoBreak);
        // Complete from the start until the avoided action happens.
        Assert.True(a.IsComplete(0));
        a.DoBreak(0.1f);
        Assert.False(a.IsComplete(0));
        // Braking also records BreakUsed.
        Assert.True(a.BreakUsed);

        a.Setup(ArcadeTaskType.DontUseUmbrella);
        Assert.True(a.IsComplete(5));
        a.UseUmbrella();
        Assert.False(a.IsComplete(5));

        a.Setup(AchievType.Nobrakes);
        Assert.True(a.IsComplete(5));
        a.DoBreak(0.1f);
        Assert.False(a.IsComplete(5));

        // MaxVel compares the rounded value: 31.6 rounds to 32 and passes, 31.4 rounds to 31 and
        // fails.
        Assert.True(AchievController.IsComplete(ArcadeTaskType.MaxVel, 31.6f, 32));
        Assert.False(AchievController.IsComplete(ArcadeTaskType.MaxVel, 31.4f, 32));
        // MinTime is met when the rounded time is at most the target: 30.4 rounds to 30 and
        // passes, 31 fails.
        Assert.True(AchievController.IsComplete(ArcadeTaskType.MinTime, 30.4f, 30));
        Assert.False(AchievController.IsComplete(ArcadeTaskType.MinTime, 31f, 30));
        // Type None is not complete even with a value above the target.
        Assert.False(AchievController.IsComplete(ArcadeTaskType.None, 10f, 1));
    }

    [Fact]
    public void MissionStarsCountEachThresholdReachedAndKeepTheBestScore()
    {
        P.AScores = new List<ALevelScores>
        {
            new ALevelScores { Name = "1", Scores = 5 }, new ALevelScores { Name = "2", Scores = 12 },
            new ALevelScores { Name = "3", Scores = 15 }, new ALevelScores { Name = "4", Scores = 4 }
        };
        P.UpdateALevelStarsVal();
        Assert.Equal(6, P.ALevelStars);

        // The lower 7 must not replace mission 2's 12.
        P.SaveAScores("2", 7);
        P.SaveAScores("4", 9);
        // Mission 5 has no entry yet, so this adds one.
        P.SaveAScores("5", 10);
        P.UpdateALevelStarsVal();

        Assert.Equal(12, P.GetAScores("2").Scores);
        // Stars rise from 6 to 9 with mission 4 raised to 9 and mission 5 added at 10.
        Assert.Equal(9, P.ALevelStars);
    }
}
