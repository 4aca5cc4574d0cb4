/*
 * End-to-end runs of the game scene: picking a level on the map, winning and losing, mission
 * rewards, endless arcade runs, pausing, continue offers, the results bonus, steering, and the
 * helmet and umbrella boosts. Runner builds the runner or arcade scene by hand and sets serialized
 * private fields with Set. Start adds the first frame, and Finish ends a run at the finish. Every
 * test body runs inside Play, which gives it a fresh score list and level mode, and afterwards
 * destroys the managers, clears timers, loads an empty scene and restores the player, options and
 * GameData.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using utils;
using Xunit;

[Collection("game")]
public class RunJobsTests
{
    /// <summary>
    /// Aliases for the component types in the builder tuples.
    /// </summary>
    static readonly Type T = typeof(Text), I = typeof(Image), B = typeof(Button);

    /// <summary>
    /// The scene's serialized level for free arcade play: far too long to reach the end.
    /// </summary>
    const string Arcade = "{\"settings\":{\"distance\":100000,\"siding\":\"forest\"},\"blocks\":[]}";

    /// <summary>
    /// Sets a serialized field as the scene or prefab data would.
    /// </summary>
    static void Set(object o, string field, object value)
    {
        // These flags find only non-public instance fields visible from the runtime type: a
        // private field declared on a base class is not returned, and SetValue on the null result
        // throws.
        o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
    }

    /// <summary>
    /// The node's offers item0..2, each with a button named after its offer and, with prices, its
    /// price label.
    /// </summary>
    static void Loose(Component node, bool prices, string buttons, params LooseItemType[] types)
    {
        // One space-separated button name per offer type, in the same order.
        var names = buttons.Split(' ');
        for (int i = 0; i < types.Length; i++)
        {
            // Price labels are added only when prices is set, which the coin price test needs.
            var kids = prices ? new[] { (names[i], B), ("txt_price", T) } : new[] { (names[i], B) };
            // _type decides which offer the item stands for.
            Set(Ui.Add<LooseItem>(node, "item" + i, kids), "_type", types[i]);
        }
    }

    /// <summary>
    /// The runner or arcade scene: the context with its camera, flyer loader (road from x -2 to 2,
    /// height 0 to 1) and music, the hit flash, the game
    /// screen with its panels and nodes (the end popup's nodes start hidden), end_win, and the two
    /// screens the end nodes switch to. A block text makes it the arcade scene with two block sets.
    /// </summary>
    static GameContext Runner(string block = null, bool prices = false)
    {
        var go = new GameObject("GameContext");
        // Inactive while building, so every component wakes only once the whole tree and its
        // fields are in place at SetActive(true).
        go.SetActive(false);
        Ui.Kid(go, "Main Camera", typeof(Camera));
        var loader = Ui.Kid(go, "PlayerLoader", typeof(PlayerLoader)).GetComponent<PlayerLoader>();
        // The joystick test expects the flyer to stop at these x limits, -2 and 2.
        Set(loader, "_roadHorLimit", new Vector2(-2f, 2f));
        Set(loader, "_roadVertLimit", new Vector2(0f, 1f));
        Ui.Kid(new GameObject("Over"), "whop", I);
        Ui.Kid(go, "GameMusic", typeof(AudioSource));
        var ctx = go.AddComponent<GameContext>();
        ctx.NitroFx = Ui.Kid(go, "NitroFx");
        ctx.RainFx = Ui.Kid(go, "RainFx");
        // A block text gives the scene a level asset and two block sets with a count of 100 each.
        if (block != null)
        {
            Set(ctx, "_block", new TextAsset(block));
            var storage = Ui.Add<ArcadeBlockStorage>(ctx, "storage");
            for (int i = 0; i < 2; i++) Set(Ui.Add<ArcadeBlockSet>(storage, "set" + i, ("block", typeof(ArcadeBlockView))), "_count", 100);
        }
        var game = Ui.Add<GameWnd>(ctx, "game", ("txt_dodge", T), ("btn_nitro", typeof(TouchCatcher)),
            ("btn_break", typeof(TouchCatcher)), ("btn", typeof(Joystick)), ("pb_nitro", I), ("pb_break", I), ("btn_pause", B));
        Ui.Add<BonusItem>(game, "boost", ("ico_bkg", I), ("pb", I));
        Ui.Add<FinishPanel>(game, "node_finish", ("pb_finish", typeof(Slider)));
        Ui.Add<CoinsPanel>(game, "node_coin", ("txt_coin", T));
        Ui.Add<ScoresPanel>(game, "score", ("txt_score", T));
        Ui.Add<TimePanel>(game, "time", ("txt_time", T));
        Ui.Add<TaskPanel>(game, "task", ("ico", I), ("txt_task", T));
        var x = typeof(ExToggle);
        Ui.Add<StarsPanel>(game, "mission", ("pb_progress", I), ("star0", x), ("star1", x), ("star2", x));
        var start = Ui.Add<StartNode>(game, "start", ("3", I), ("2", I), ("1", I), ("go", I), ("txt_achiv", T),
            ("icon_achiv", I), ("btn_equip", B));
        var pause = Ui.Add<PauseNode>(game, "pause", ("btn_restart", B), ("btn_close", B));
        var taskPause = Ui.Add<PauseTaskNode>(game, "pause_task", ("btn_close", B));
        // Both pause nodes close by the "_back_" action, the same action the shop's close button
        // gets in the helmet test.
        foreach (var n in new GuiScreen[] { pause, taskPause })
        {
            n.GetChild<Button>("btn_close").gameObject.AddComponent<ClickAction>().Action = "_back_";
        }
        var bar = Ui.Add<ProgressTaskView>(taskPause, "fon_lock", ("txt_desc", T), ("txt_progress", T), ("icon", I));
        Ui.Add<RewardItem>(bar, "reward", ("txt_reward_val", T));
        var end = Ui.Add<EndPopup>(game, "end");
        // Order matters: Loose fills nodes[0], node_end, and nodes[1], node_end_task, and
        // end.Nodes keeps this order.
        var nodes = new GuiScreen[]
        {
            Ui.Add<NodeEnd>(end, "node_end"), Ui.Add<NodeEndTask>(end, "node_end_task", ("fon_lock", typeof(ProgressTaskView))),
            Ui.Add<NodeEndBest>(end, "node_best", ("txt_best_scores_val", T), ("btn_enter", B)),
            Ui.Add<NodeEndResult>(end, "node_result", ("txt_scores_val", T), ("txt_coin_val", T), ("txt_reward", T),
                ("btn_reward", B), ("progressBack", typeof(Slider)))
        };
        // node_end offers coins, video and "restart", which the tests click to move on to the best
        // or result node. node_end_task offers coins, jems and video.
        Loose(nodes[0], prices, "coins video restart", LooseItemType.ContinueCoins, LooseItemType.ContinueAd, LooseItemType.Restart);
        Loose(nodes[1], prices, "coins jems video", LooseItemType.ContinueCoins, LooseItemType.ContinueJems, LooseItemType.ContinueAd);
        end.Nodes = Array.ConvertAll(nodes, n => n.gameObject);
        game.Nodes = new[] { start.gameObject, Ui.Add<BuyEquipNode>(game, "buy").gameObject, end.gameObject,
            pause.gameObject, taskPause.gameObject, Ui.Kid(game.gameObject, "gui") };
        // The end popup's four nodes, start, end and pause start hidden; buy, pause_task and gui
        // keep their active flag.
        foreach (var n in new List<GameObject>(end.Nodes) { start.gameObject, end.gameObject, pause.gameObject }) n.SetActive(false);
        Ui.Add<EndWinWnd>(ctx, "end_win", ("txt_best_val", T), ("txt_scores_val", T), ("txt_reward_val", T),
            ("btn_adv", B), ("btn_next", B), ("btn_restart", B), ("txt_achiv_val", T), ("icon_achiv", I), ("txt_ribbon", T),
            ("star0", I), ("star1", I), ("star2", I), ("best_star0", I), ("best_star1", I), ("best_star2", I));
        // Bare screens with these names, so switches to them have a target that the tests can
        // check by name.
        Ui.Add<GuiScreen>(ctx, "not_enough");
        Ui.Add<GuiScreen>(ctx, "message_reward");
        // Activating the root wakes the whole tree at once.
        go.SetActive(true);
        return ctx;
    }

    /// <summary>
    /// Builds the scene and runs the frame that starts it.
    /// </summary>
    static GameContext Start(string block = null, bool prices = false)
    {
        var ctx = Runner(block, prices);
        // After this frame the tests find the game screen as CurScreen and cast it to GameWnd.
        EngineHost.Frame();
        return ctx;
    }

    /// <summary>
    /// Ends the run at the finish with the given score and coins picked up.
    /// </summary>
    static void Finish(GameContext ctx, int scores, int coins)
    {
        // The score is in place for one frame before the coins are set and GameFinish is called.
        ctx.CurScores = scores;
        EngineHost.Frame();
        GameData.TakedCoins = coins;
        ctx.GameFinish();
    }

    static LevelScores Saved(string level)
    {
        // Reads the score list from the stored save, so a match shows the value was saved and not
        // only held in memory. Returns the first entry with this level name, or null.
        var ar = JSON.Parse(PlayerPrefs.GetString("save"))["player"]["scores"].AsArray;
        for (int i = 0; i < ar.Count; i++)
        {
            if (ar[i]["name"].Value == level) return LevelScores.FromJson(ar[i]);
        }
        return null;
    }

    /// <summary>
    /// Runs a job with a fresh score list and no first-run prompts, then puts the player, the
    /// options and the run state back and clears the scene.
    /// </summary>
    static void Play(Action job)
    {
        // Snapshot of everything the jobs change, restored in finally even when a job fails.
        var p = DataStorage.Player;
        var o = Options.Instance;
        var keep = (p.Scores, p.Tasks, p.AskControll, p.ShowTapJoy, p.Coins, p.Jems, o.MusicOn, o.SoundsOn,
            DataLoader.IsArcade, GameData.Set, GameData.Level);
        p.Scores = new List<LevelScores>();
        // Both first-run prompts are off, so the controls and joystick screens do not interrupt a
        // run.
        p.AskControll = p.ShowTapJoy = false;
        o.MusicOn = o.SoundsOn = true;
        // Every job starts in level mode with no arcade task or mission; jobs switch to arcade or
        // survival themselves.
        GameData.IsSurvive = false;
        GameData.ArcadeTask = null;
        GameData.ArcadeMission = null;
        GameData.UserArcadeTask = null;
        DataLoader.SwitchToSurvive();
        Ui.RunnerPrefabs();
        Debug.Errors.Clear();
        try
        {
            job();
        }
        finally
        {
            // GameContext.Instance and CurManager can be the same object. Unity's overloaded null
            // check treats an object destroyed earlier in this loop as null, so it is not
            // destroyed twice.
            foreach (ScreenManager m in new ScreenManager[] { GameContext.Instance, ScreenManager.CurManager })
            {
                if (m != null) UnityEngine.Object.DestroyImmediate(m.gameObject);
            }
            // Removes timers left from the run so none fire into the next test.
            TimersManager.RemoveAll();
            // Loading an empty scene clears what the job's scenes left, and the frame lets the
            // load complete, since Unity finishes LoadScene on the next frame.
            SceneManager.LoadScene("run-jobs-end");
            EngineHost.Frame();
            (p.Scores, p.Tasks, p.AskControll, p.ShowTapJoy) = (keep.Scores, keep.Tasks, keep.AskControll, keep.ShowTapJoy);
            // Coins and jems go back by difference: with 500 kept and 535 now, this is
            // AddCoins(-35).
            p.AddCoins(keep.Coins - p.Coins);
            p.AddJems(keep.Jems - p.Jems);
            (o.MusicOn, o.SoundsOn, GameData.Set, GameData.Level) = (keep.MusicOn, keep.SoundsOn, keep.Set, keep.Level);
            if (keep.IsArcade) DataLoader.SwitchToArcade();
            // Reset clears run state, and survival mode and equipment are then cleared explicitly.
            GameData.Reset();
            GameData.IsSurvive = false;
            Array.Clear(GameData.Equips);
        }
    }

    [Fact]
    public void PickingALevelOnTheMapPlaysItToTheFinishAndSavesItsScoreAndTaskProgress()
    {
        Play(() =>
        {
            var p = DataStorage.Player;
            // A score target of 9999 is not reached in this run, so its progress ends equal to the
            // run's score; the no-brake task ends at 1.
            p.Tasks = new List<UserTask>
            {
                new UserTask { Type = TaskType.TakeScores, Value = 9999 }, new UserTask { Type = TaskType.NoBreak, Value = 9 }
            };
            // Loading interim or runner by name builds these objects.
            EngineHost.RegisterScene("interim", () => new GameObject("interim").AddComponent<InterimContext>());
            EngineHost.RegisterScene("runner", () => Runner());
            MenuContext.ReturnScreen = "";
            var go = new GameObject("MenuContext");
            // Built inactive so MenuContext wakes with its children in place.
            go.SetActive(false);
            Ui.Kid(go, "Music", typeof(AudioSource));
            Ui.Kid(go, "Main Camera", typeof(Camera));
            var menu = go.AddComponent<MenuContext>();
            var map = Ui.Add<MapWnd>(menu, "map", ("map0", typeof(MapPicContainer)), ("btn_play0", B));
            map.Nodes = new[] { Ui.Kid(go, "node_near"), Ui.Kid(go, "node_middle"), Ui.Kid(go, "node_far") };
            var levels = Ui.Add<LevelsWnd>(menu, "checkpoints");
            var item = Ui.Add<LevelItem>(levels, "item", ("btn_play", B), ("btn_achiv", B), ("star0", I), ("star1", I), ("star2", I));
            Ui.Add<Image>(item, "lock", ("txt_number", T));
            Ui.Add<Image>(item, "unlock", ("txt_number", T), ("icon", I), ("txt_achiv", T), ("txt_val_score", T));
            go.SetActive(true);
            EngineHost.Frame();
            // A set of four levels shown first leaves one card more than set 0 needs.
            LevelStorage.Sets[1] = new SetModel { Id = 1, Levels = new List<LevelModel>(LevelStorage.Sets[0].Levels) };
            LevelStorage.Sets[1].Levels.Add(LevelStorage.Sets[0].Levels[0]);
            GameData.Set = 1;
            menu.SwitchScreen("checkpoints");
            LevelStorage.Sets.Remove(1);
            // After the set-1 view, set 1 is removed and the menu goes back to the map, leaving
            // the extra card behind.
            menu.MoveScreenBack();

            // The map's first play button picks set 0 and opens its level list.
            Ui.Click(map, "btn_play0");
            Assert.Equal(0, GameData.Set);
            Assert.Same(levels, menu.CurScreen);
            var cards = levels.GetComponentsInChildren<LevelItem>(true);
            // Five LevelItems exist, inactive ones included, but only three are active, one per
            // level of set 0.
            Assert.Equal(5, cards.Length);
            Assert.Equal(3, Array.FindAll(cards, c => c.gameObject.activeSelf).Length);
            // cards[1] plays level 0, s0_1, as the asserts after the run show.
            Ui.Click(cards[1], "btn_play");
            // Up to 1000 frames of 0.1 s, 100 s of game time, until the runner's context exists
            // and shows end_win.
            for (int i = 0; i < 1000 && (GameContext.Instance == null || GameContext.Instance.CurScreen?.name != "end_win"); i++)
            {
                EngineHost.Frame(0.1f);
            }

            var ctx = GameContext.Instance;
            Assert.Equal("end_win", ctx.CurScreen.name);
            Assert.Equal(0, GameData.Level);
            Assert.True(ctx.CurScores > 0);
            // end_win gets the run's score as its show parameter; the same score is held, saved
            // and counted as task progress.
            Assert.Equal(ctx.CurScores, ctx.CurScreen.ShowParam);
            Assert.Equal(ctx.CurScores, p.GetScores("s0_1").Scores);
            Assert.Equal(ctx.CurScores, Saved("s0_1").Scores);
            Assert.Equal(ctx.CurScores, p.Tasks[0].Progress);
            Assert.Equal(1, p.Tasks[1].Progress);
            Assert.Empty(Debug.Errors);
        });
    }

    [Fact]
    public void WinningPaysEachStarOnceAndOnlyALevelBeforeTheLastOffersTheNext()
    {
        Play(() =>
        {
            var p = DataStorage.Player;
            GameData.Set = 0;
            // Level 2 is s0_3, the last level of set 0.
            GameData.Level = 2;
            var ctx = Start();
            int coins = p.Coins;
            // 1000 passes star1 (400) and star2 (900) of the last level but not star3 (1800).
            Finish(ctx, 1000, 5);
            var win = Assert.IsType<EndWinWnd>(ctx.CurScreen);
            // Worked: 5 coins picked up plus 10 for star1 and 20 for star2 make 35, which
            // txt_reward_val shows.
            Assert.Equal(coins + 5 + 10 + 20, p.Coins);
            Assert.Equal("35", win.GetChild<Text>("txt_reward_val").text);
            Assert.Equal("1000", win.GetChild<Text>("txt_best_val").text);
            Assert.Equal(new[] { true, true, false }, p.GetScores("s0_3").Rewarded);
            // No next button after the last level.
            Assert.False(win.GetChild<Button>("btn_next").gameObject.activeSelf);

            // Replaying with the same score pays only the 5 coins picked up, because both stars
            // are already rewarded.
            Ui.Click(win, "btn_restart");
            Assert.Equal("game", ctx.CurScreen.name);
            Finish(ctx, 1000, 5);
            Assert.Equal(coins + 35 + 5, p.Coins);

            Ui.Click(win, "btn_restart");
            GameData.Level = 1;
            // Level 1 is not the last, so even a score of 0 shows next. Next moves to level 2 and
            // loads the interim scene on the following frame.
            Finish(ctx, 0, 0);
            Assert.True(win.GetChild<Button>("btn_next").gameObject.activeSelf);
            Ui.Click(win, "btn_next");
            Assert.Equal(2, GameData.Level);
            EngineHost.Frame();
            Assert.Equal("interim", SceneManager.GetActiveScene().name);
            Assert.Empty(Debug.Errors);
        });
    }

    [Fact]
    public void AMissionRewardPaysItsCoinsOrJemsAndMarksTheMissionRewarded()
    {
        Play(() =>
        {
            var p = DataStorage.Player;
            // Kept and restored in the inner finally, because Play does not restore AScores.
            var keep = p.AScores;
            p.AScores = new List<ALevelScores>();
            var go = new GameObject("MissionContext");
            // Inactive while the screens are added, then woken together.
            go.SetActive(false);
            var ctx = go.AddComponent<ScreenManager>();
            Ui.Add<GuiScreen>(ctx, "game");
            var wnd = Ui.Add<ALevelRewardWnd>(ctx, "mission_reward", ("txt_reward_coin", T), ("txt_reward_jem", T));
            wnd.Nodes = new[] { Ui.Kid(wnd.gameObject, "coin"), Ui.Kid(wnd.gameObject, "jem") };
            go.SetActive(true);
            EngineHost.Frame();
            try
            {
                int coins = p.Coins, jems = p.Jems;
                // The mission win screen has saved the mission's stars before sending the player here.
                ALevelStorage.Levels.ForEach(l => p.SaveAScores(l.Name, 15));
                // The first mission that pays coins: showing the reward screen pays its RewardVal
                // in coins, shows only the coin node and marks the mission rewarded.
                GameData.ArcadeMission = ALevelStorage.Levels.Find(l => l.Reward == "coin");
                ctx.SwitchScreen("mission_reward");
                Assert.Equal(coins + GameData.ArcadeMission.RewardVal, p.Coins);
                Assert.True(wnd.Nodes[0].activeSelf && !wnd.Nodes[1].activeSelf);
                Assert.True(p.GetAScores(GameData.ArcadeMission.Name).Rewarded);

                GameData.ArcadeMission = ALevelStorage.Levels.Find(l => l.Reward == "jem");
                // Going back first lets the same screen be shown again for the mission that pays
                // jems.
                ctx.MoveScreenBack();
                ctx.SwitchScreen("mission_reward");
                Assert.Equal(jems + GameData.ArcadeMission.RewardVal, p.Jems);
                // The jem label shows the amount with a plus sign.
                Assert.Equal("+" + GameData.ArcadeMission.RewardVal, wnd.GetChild<Text>("txt_reward_jem").text);
                Assert.True(p.GetAScores(GameData.ArcadeMission.Name).Rewarded);
            }
            finally
            {
                p.AScores = keep;
            }
        });
    }

    [Fact]
    public void AnEndlessArcadeRunScoresPassedBlocksAndSavesTheRecordWithTheBlockCount()
    {
        Play(() =>
        {
            var p = DataStorage.Player;
            DataLoader.SwitchToArcade();
            // Set -1 with arcade mode plays the free arcade level given by Arcade.
            GameData.Set = -1;
            var ctx = Start(Arcade);
            // 100 frames of 0.1 s, ten seconds of game time, pass at least one block.
            EngineHost.Frames(100, 0.1f);
            var road = Assert.IsType<ArcadeController>(GameContext.Controller);
            Assert.True(road.Blocks > 0);
            // Having reached Top, the random bend always moves on to another direction.
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            // The private field and CalcNextBend are reached by reflection; none of twenty draws
            // starting from Top may stay at Top.
            typeof(RunnerController).GetField("_curBendDir", flags).SetValue(road, BendDir.Top);
            for (int i = 0; i < 20; i++)
            {
                typeof(RunnerController).GetMethod("CalcNextBend", flags).Invoke(road, null);
                Assert.NotEqual(BendDir.Top, typeof(RunnerController).GetField("_toBendDir", flags).GetValue(road));
            }
            // At least 50 points per block passed: with 4 blocks, 200 or more.
            Assert.True(ctx.CurScores >= 50 * road.Blocks);
            int scores = GameData.Scores;
            Assert.Equal(ctx.CurScores, scores);

            GameContext.Controller.Bee.Visible = false;
            ctx.LoseGame();
            var end = ((GameWnd)ctx.CurScreen).GetNode<EndPopup>();
            var lose = end.GetNode<NodeEnd>();
            Assert.True(lose.Visible);
            // On the lose node the stored arcade best is one below this run's score; the full
            // score is stored once restart is clicked.
            Assert.Equal(scores - 1, p.GetScores("arcade").Scores);

            // restart moves to the best node for this record and saves the score with the block
            // count, in memory and in the stored save.
            Ui.Click(lose, "restart");
            var best = end.GetNode<NodeEndBest>();
            Assert.True(best.Visible && !lose.Visible);
            Assert.Equal(scores.ToString(), best.GetChild<Text>("txt_best_scores_val").text);
            Assert.Equal(scores, p.GetScores("arcade").Scores);
            Assert.Equal(road.Blocks, p.GetScores("arcade").Blocks);
            Assert.Equal(road.Blocks, Saved("arcade").Blocks);
            Assert.Empty(Debug.Errors);
        });
    }

    [Fact]
    public void PausingStopsTheRunUntilClosedAndRestartingFromPauseStartsItOver()
    {
        Play(() =>
        {
            GameData.Set = 0;
            GameData.Level = 0;
            var ctx = Start();
            EngineHost.Frames(40, 0.1f);
            var game = (GameWnd)ctx.CurScreen;
            var pause = game.GetNode<PauseNode>();
            var music = ctx.GetChild<AudioSource>("GameMusic");
            Assert.False(game.IsPause);
            Assert.True(music.isPlaying);

            // The pause button stops the run and the music together.
            Ui.Click(game, "btn_pause");
            Assert.True(pause.Visible && game.IsPause);
            Assert.False(music.isPlaying);
            // The distance does not change over ten frames while paused.
            int dist = GameContext.Controller.CurDist;
            EngineHost.Frames(10, 0.1f);
            Assert.Equal(dist, GameContext.Controller.CurDist);

            Ui.Click(pause, "btn_close");
            Assert.False(pause.Visible);
            Assert.True(music.isPlaying);
            EngineHost.Frames(10, 0.1f);
            // After closing, ten frames of 0.1 s add more than 10 to the distance.
            Assert.True(GameContext.Controller.CurDist > dist + 10);

            // An engine pause also opens the pause node.
            EngineHost.Pause(true);
            Assert.True(pause.Visible);
            // Restart starts the run over: after three frames the distance is back between 1 and
            // 10 and the score is 0.
            Ui.Click(pause, "btn_restart");
            EngineHost.Frames(3, 0.1f);
            Assert.False(pause.Visible);
            Assert.InRange(GameContext.Controller.CurDist, 1, 10);
            Assert.Equal(0, ctx.CurScores);
            Assert.Empty(Debug.Errors);
        });
    }

    [Fact]
    public void PausingAnArcadeTaskRunShowsTheTaskNodeWithTheRunsProgress()
    {
        Play(() =>
        {
            DataLoader.SwitchToArcade();
            GameData.Set = -1;
            // The first arcade task that has a type. Its level is loaded from levels/ plus the
            // level name and set as the run's arcade task.
            var task = DataStorage.Player.ArcadeTasks.Find(t => t.Task.Type != ArcadeTaskType.None);
            GameData.ArcadeTask = new LevelModel { Name = task.Task.Level };
            GameData.ArcadeTask.Load(JSON.Parse(Resources.Load<TextAsset>("levels/" + task.Task.Level).text));
            GameData.UserArcadeTask = task;
            var ctx = Start();
            EngineHost.Frames(20, 0.1f);
            var game = (GameWnd)ctx.CurScreen;
            var node = game.GetNode<PauseTaskNode>();

            Ui.Click(game, "btn_pause");
            // An arcade task run pauses to the task node, not to the plain pause node.
            Assert.True(node.Visible && game.IsPause && !game.GetNode<PauseNode>().Visible);
            // Progress reads as the rounded current value over the task's target, such as 12/50.
            Assert.Equal(Mathf.RoundToInt(GameContext.Controller.Achiev.Value) + "/" + task.Task.Value,
                node.GetChild<Text>("txt_progress").text);
            Assert.Equal(task.Task.Reward.ToString(), node.GetChild<Text>("txt_reward_val").text);
            Ui.Click(node, "btn_close");
            Assert.False(node.Visible || game.IsPause);
            Assert.Empty(Debug.Errors);
        });
    }

    [Fact]
    public void LosingALevelOffersContinuesForCoinsOrVideoAndSendsAShortPlayerToNotEnough()
    {
        Play(() =>
        {
            var p = DataStorage.Player;
            GameData.Set = 0;
            GameData.Level = 0;
            var ctx = Start();
            EngineHost.Frames(40, 0.1f);
            var game = (GameWnd)ctx.CurScreen;
            var end = game.GetNode<EndPopup>();
            var task = end.GetNode<NodeEndTask>();
            // No jems, and exactly the coin continue's price is added, so the jem continue fails
            // and the coin continue succeeds.
            p.SubJems(p.Jems);
            p.AddCoins(DataStorage.Params.RibbonPrice[0]);
            int coins = p.Coins;

            GameContext.Controller.Bee.Visible = false;
            ctx.LoseGame();
            Assert.True(task.Visible && game.IsPause);
            // In this level run the task progress bar stays hidden.
            Assert.False(task.GetChild<ProgressTaskView>("fon_lock").Visible);

            // With no jems, the jem continue opens not_enough, tagged jem and carrying
            // RibbonPrice[1] as its parameter.
            Ui.Click(task, "jems");
            Assert.Equal("not_enough", ctx.CurScreen.name);
            Assert.Equal("jem", ctx.CurScreen.ShowTag);
            Assert.Equal(DataStorage.Params.RibbonPrice[1], ctx.CurScreen.ShowParam);
            ctx.MoveScreenBack();

            // The coin continue charges RibbonPrice[0]; within three frames the popup closes, the
            // game unpauses and the flyer is back.
            Ui.Click(task, "coins");
            Assert.Equal(coins - DataStorage.Params.RibbonPrice[0], p.Coins);
            EngineHost.Frames(3, 0.1f);
            Assert.False(end.Visible || game.IsPause);
            Assert.True(GameContext.Controller.Bee.Visible);

            // After a second loss, the video continue revives without charging coins and counts
            // one video in EndlessVideoCount.
            GameContext.Controller.Bee.Visible = false;
            ctx.LoseGame();
            Ui.Click(task, "video");
            EngineHost.Frames(3, 0.1f);
            Assert.False(end.Visible);
            Assert.True(GameContext.Controller.Bee.Visible);
            Assert.Equal(1, GameData.EndlessVideoCount);
            Assert.Equal(coins - DataStorage.Params.RibbonPrice[0], p.Coins);
            Assert.Empty(Debug.Errors);
        });
    }

    [Fact]
    public void TheCoinContinueChargesThePriceItsItemShows()
    {
        Play(() =>
        {
            var p = DataStorage.Player;
            GameData.Set = 0;
            GameData.Level = 0;
            var ctx = Start(prices: true);
            p.AddCoins(1000);
            int coins = p.Coins;
            ctx.LoseGame();
            var task = ((GameWnd)ctx.CurScreen).GetNode<EndPopup>().GetNode<NodeEndTask>();
            // The charge is compared with the label the player saw, whatever the price table
            // holds.
            int shown = int.Parse(task.GetChild<LooseItem>("item0").GetChild<Text>("txt_price").text);
            Ui.Click(task, "coins");
            Assert.Equal(coins - shown, p.Coins);
        });
    }

    [Fact]
    public void ResultsOpenWithoutRemoteConfigBankTheRunCoinsAndTheVideoBonusPaysBlocksAndEveryFifthJems()
    {
        // These two values are set inside the job and restored here after Play returns.
        var keep = (PlayerPrefs.GetInt("TaldaTo_First_Day"), PlayerPrefs.GetInt("TaldaTo_End_Count"));
        Play(() =>
        {
            var p = DataStorage.Player;
            DataLoader.SwitchToArcade();
            GameData.Set = -1;
            // An earlier best of 1000000 keeps this run from being a record, so restart leads to
            // the result node rather than the best node.
            p.Scores.Add(new LevelScores { Name = "arcade", Scores = 1000000 });
            PlayerPrefs.SetInt("TaldaTo_First_Day", 1);
            // An end count of 4 makes this the fifth end, the one that pays jems.
            PlayerPrefs.SetInt("TaldaTo_End_Count", 4);
            // The interstitial counter is read now, so the +1 below is measured against it.
            int shows = PlayerPrefs.GetInt("TaldaTo_Interstitial_EndCount");
            var ctx = Start(Arcade);
            EngineHost.Frames(60, 0.1f);
            // Seven coins are taken during the run; they are banked when the result node opens.
            for (int i = 0; i < 7; i++) GameContext.Controller.TakeCoin();
            int coins = p.Coins, jems = p.Jems;

            ctx.LoseGame();
            var end = ((GameWnd)ctx.CurScreen).GetNode<EndPopup>();
            Ui.Click(end.GetNode<NodeEnd>(), "restart");
            var result = end.GetChild<NodeEndResult>("node_result");
            Assert.True(result.Visible);
            Assert.Equal(coins + 7, p.Coins);
            Assert.Equal(0, GameData.TakedCoins);
            Assert.Equal(shows + 1, PlayerPrefs.GetInt("TaldaTo_Interstitial_EndCount"));

            // Blocks clamped to 30..1000 give the bonus: 12 blocks pay 30, 250 pay 250 and 1500
            // pay 1000.
            int gold = Math.Max(Math.Min(((ArcadeController)GameContext.Controller).Blocks, 1000), 30);
            Ui.Click(result, "btn_reward");
            Assert.Equal(coins + 7 + gold, p.Coins);
            // Five jems on this fifth end, and the end counter goes back to 0.
            Assert.Equal(jems + 5, p.Jems);
            Assert.Equal(0, PlayerPrefs.GetInt("TaldaTo_End_Count"));
            Assert.Equal("message_reward", ctx.CurScreen.name);
            // The reward message's tag carries coins and jems, as in "30,5".
            Assert.Equal(gold + ",5", ctx.CurScreen.ShowTag);
            Assert.Empty(Debug.Errors);

            // On the first launch day no interstitial is counted.
            PlayerPrefs.SetInt("TaldaTo_First_Day", PlayerPrefs.GetInt("TaldaTo_Day"));
            shows = PlayerPrefs.GetInt("TaldaTo_Interstitial_EndCount");
            TaldaTo.instance.interstitialShow();
            // The counter stays unchanged.
            Assert.Equal(shows, PlayerPrefs.GetInt("TaldaTo_Interstitial_EndCount"));
        });
        PlayerPrefs.SetInt("TaldaTo_First_Day", keep.Item1);
        PlayerPrefs.SetInt("TaldaTo_End_Count", keep.Item2);
    }

    /// <summary>
    /// A car reaching the flyer's hit box, as the engine's physics reports it.
    /// </summary>
    static void HitByCar()
    {
        // The physics callback is private, so it is invoked by reflection on the flyer's dead_box,
        // with a new collider standing for the car.
        var box = PlayerLoader.Loader.View.GetChild<BeeCollider>("dead_box");
        typeof(BeeCollider).GetMethod("OnTriggerEnter", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(box, new object[] { new GameObject("car").AddComponent<Collider>() });
    }

    [Fact]
    public void HoldingTheJoystickSteersTheFlyerToTheRoadsEdgeAndNoFurther()
    {
        Play(() =>
        {
            GameData.Set = 0;
            GameData.Level = 0;
            var ctx = Start();
            EngineHost.Frames(40, 0.1f);
            var joy = ctx.CurScreen.GetChild<Joystick>("btn");
            var flyer = PlayerLoader.Loader.View.transform;

            // Pressing at x -100 steers left: within five frames the flyer has moved off centre,
            // and after 55 frames it sits within 0.1 of the left limit -2.
            joy.OnPointerDown(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(-100, 0) });
            EngineHost.Frames(5, 0.1f);
            Assert.InRange(flyer.localPosition.x, -2f, -0.1f);
            EngineHost.Frames(50, 0.1f);
            Assert.InRange(flyer.localPosition.x, -2f, -1.9f);

            // Dragging to x 100 steers right up to the right limit 2, never past it.
            joy.OnDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(100, 0) });
            EngineHost.Frames(50, 0.1f);
            Assert.InRange(flyer.localPosition.x, 1.9f, 2f);
            joy.OnPointerUp(null);
            // Letting go sets the shared axis back to 0.
            Assert.Equal(0f, Joystick.AxeX);
            Assert.Empty(Debug.Errors);
        });
    }

    [Fact]
    public void AHelmetBoughtBeforeTheRunTakesOneCarHitAndIsSpent()
    {
        Play(() =>
        {
            var p = DataStorage.Player;
            GameData.Set = 0;
            GameData.Level = 0;
            var ctx = Start();
            var game = (GameWnd)ctx.CurScreen;
            var buy = game.GetNode<BuyEquipNode>();
            // The helmet offer is added to the shop node after the scene has started.
            var item = Ui.Add<BoostItem>(buy, "helmet", ("txt_support_coin", T), ("btn_buy", B), ("btn_use", B));
            Set(item, "_type", Equip.Helmet);
            Ui.Kid(buy.gameObject, "btn_close", B).AddComponent<ClickAction>().Action = "_back_";
            int coins = p.Coins;

            // The shop is opened once "3" has faded out.
            EngineHost.Frames(8, 0.1f);
            Ui.Click(game.GetNode<StartNode>(), "btn_equip");
            EngineHost.Frame();
            // The shop shows the first helmet price, and buying charges exactly that and puts the
            // helmet in the first equipment slot.
            Assert.Equal(DataStorage.Params.HelmetPrice[0].ToString(), item.GetChild<Text>("txt_support_coin").text);
            Ui.Click(item, "btn_buy");
            Assert.Equal(coins - DataStorage.Params.HelmetPrice[0], p.Coins);
            Assert.Equal(Equip.Helmet, GameData.Equips[0]);
            Ui.Click(buy, "btn_close");
            // The countdown starts over with "3" at full alpha.
            Assert.Equal(1f, game.GetNode<StartNode>().GetChild<Image>("3").canvasRenderer.GetAlpha());
            EngineHost.Frames(40, 0.1f);
            // Once the countdown has run, the flyer's model shows the bought helmet.
            var helmet = PlayerLoader.Loader.View.transform.Find("Helmet").gameObject;
            Assert.True(helmet.activeSelf);

            // The helmet takes the first car hit: no pause, the flyer stays, and the helmet leaves
            // both the slots and the model.
            HitByCar();
            EngineHost.Frames(10, 0.1f);
            Assert.False(game.IsPause);
            Assert.True(GameContext.Controller.Bee.Visible);
            Assert.DoesNotContain(Equip.Helmet, GameData.Equips);
            Assert.False(helmet.activeSelf);

            // A second hit, with no helmet left, ends the run.
            HitByCar();
            Assert.True(game.GetNode<EndPopup>().Visible);
            Assert.False(GameContext.Controller.Bee.Visible);
            Assert.Empty(Debug.Errors);
        });
    }

    [Fact]
    public void AnEquippedUmbrellaOpensWhenRainStartsAndIsSpent()
    {
        Play(() =>
        {
            GameData.Set = 0;
            GameData.Level = 0;
            // Equipped before the scene starts, as a purchase made before the run would be.
            GameData.Equips[0] = Equip.Umbrella;
            var ctx = Start();
            EngineHost.Frames(40, 0.1f);
            var view = PlayerLoader.Loader.View;
            Assert.False(view.UmbrellaVis);

            // Turning the rain effect on opens the umbrella within one frame and spends it;
            // turning the rain off closes it.
            ctx.RainFx.SetActive(true);
            EngineHost.Frame();
            Assert.True(view.UmbrellaVis);
            Assert.Equal(Equip.None, GameData.Equips[0]);
            ctx.RainFx.SetActive(false);
            EngineHost.Frame();
            Assert.False(view.UmbrellaVis);
        });
    }

    [Fact]
    public void ASurvivalRunsResultsShowTheVideoBonusTheButtonPays()
    {
        Play(() =>
        {
            var p = DataStorage.Player;
            // Set and Level at -1 with IsSurvive set make this a survival run.
            GameData.Set = GameData.Level = -1;
            GameData.IsSurvive = true;
            var ctx = Start();
            EngineHost.Frames(40, 0.1f);
            ctx.LoseGame();
            var end = ((GameWnd)ctx.CurScreen).GetNode<EndPopup>();
            Ui.Click(end.GetNode<NodeEnd>(), "restart");
            var result = end.GetChild<NodeEndResult>("node_result");
            int coins = p.Coins;

            // The result node offers +30, and the button pays exactly those 30 coins.
            Assert.Equal("+30", result.GetChild<Text>("txt_reward").text);
            Ui.Click(result, "btn_reward");
            Assert.Equal(coins + 30, p.Coins);
            Assert.Empty(Debug.Errors);
        });
    }
}
