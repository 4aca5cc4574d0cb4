/*
 * Drives the menu-side screens and jobs by building their object trees in code and stepping the
 * engine frame by frame: server login, the menu's counters, the options screen, score sync with
 * the top-100 screen, the rate prompt, the controls choice, saving and reloading, and a tutorial
 * chain. Menu assembles the menu context; Child and the Ui.Add calls hang named parts under a
 * parent. Until runs frames until a condition holds, and Saved reads one section back from the
 * stored save. The tests change shared static state such as DataStorage.Player, Options.Instance
 * and Lang.Instance, so each one snapshots what it touches, restores it in finally and destroys
 * the root it built.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using utils;
using Xunit;

/// <summary>
/// Tests in one xUnit collection run one after another, not in parallel, which these tests need
/// because they all change the same static game state.
/// </summary>
[Collection("game")]
public class MenuJobsTests
{
    /// <summary>
    /// Short aliases for the component types that the builder calls take in (child name, type)
    /// pairs.
    /// </summary>
    static readonly Type T = typeof(Text), I = typeof(Image), B = typeof(Button);

    /// <summary>
    /// Runs frames, giving loopback answers time to arrive, until done holds.
    /// </summary>
    internal static void Until(Func<bool> done)
    {
        // At most 2000 rounds of a 2 ms sleep and one frame, so a condition that never holds fails
        // after roughly four seconds or more. The condition is checked before each round, so one
        // that already holds runs no frame at all.
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Thread.Sleep(2);
            EngineHost.Frame();
        }
        // Turns a timeout into a failed test instead of letting the caller go on as if the
        // condition held.
        Assert.True(done());
    }

    /// <summary>
    /// Creates an empty named object under parent with each given component added, and returns the
    /// object itself rather than a component.
    /// </summary>
    internal static GameObject Child(Component parent, string name, params Type[] types)
    {
        var go = new GameObject(name);
        // false keeps the new object's local position, rotation and scale as created instead of
        // preserving its world pose.
        go.transform.SetParent(parent.transform, false);
        foreach (var t in types)
        {
            go.AddComponent(t);
        }
        return go;
    }

    /// <summary>
    /// Parses the whole stored save on each call, so it sees whatever the last save wrote, and
    /// returns the section stored under the wanter's name.
    /// </summary>
    static JSONNode Saved(string wanter)
    {
        return JSON.Parse(PlayerPrefs.GetString("save"))[wanter];
    }

    /// <summary>
    /// activeSelf reads the child's own flag only, so a child counts as shown even when an ancestor
    /// is inactive.
    /// </summary>
    static bool Shown(Component screen, string name)
    {
        return ((ExtMonoBeh)screen).GetChild<Transform>(name).gameObject.activeSelf;
    }

    /// <summary>
    /// The menu scene's context with the menu (first, so current at Start), the message box and
    /// the options screen with its language node; the menu's btn_options opens options as the
    /// scene's ClickAction does.
    /// </summary>
    static MenuContext Menu(out MenuWnd menu)
    {
        // Reset so a value left by an earlier test cannot carry into this context's start.
        MenuContext.ReturnScreen = "";
        // Each tuple is a child's name and the component type it gets.
        var ctx = Ui.Add<MenuContext>(null, "MenuContext", ("Music", typeof(AudioSource)),
            ("Main Camera", typeof(Camera)), ("PlayerLoader", typeof(PlayerLoader)));
        menu = Ui.Add<MenuWnd>(ctx, "menu", ("txt_datchik", T), ("txt_best_score", T), ("txt_task_col", T),
            ("fon_rating", I), ("txt_rating_col", T), ("btn_offer_coin", B), ("btn_offer_jem", B),
            ("btn_rate_us", B), ("btn_options", B));
        menu.GetChild<Button>("btn_options").gameObject.AddComponent<ClickAction>().Action = "options";
        Ui.Add<MsgWnd>(ctx, "message", ("txt_desc", T), ("txt_yes", T), ("btn_yes", B), ("btn_no", B), ("btn_ok", B));
        var opt = Ui.Add<OptionsWnd>(ctx, "options", ("music_on", B), ("music_off", B), ("sound_on", B),
            ("sound_off", B), ("control_free", I), ("control_button", I));
        Child(opt, "notification", B, typeof(ExToggle));
        var lang = Ui.Add<LangWnd>(opt, "lang", ("btn_ru", B));
        // The language node starts hidden and is the options screen's only node, so
        // ShowNode("lang") and GetNode<LangWnd>() in the options test find it.
        lang.Visible = false;
        opt.Nodes = new[] { lang.gameObject };
        // One frame lets the new components start; callers read CurScreen right after this
        // returns.
        EngineHost.Frame();
        return ctx;
    }

    [Fact]
    public void LoginAnswersFromTheServerAndThenRunsItsCallback()
    {
        bool called = false;
        new CmdLogin(() => called = true).DoIt();
        // DoIt does not run the callback itself; the callback runs only once the server's answer
        // has been handled during later frames.
        Assert.False(called);
        Until(() => called);
    }

    [Fact]
    public void MenuShowsTheDoneTaskCountTheClaimableAchievementAndTheBestArcadeScore()
    {
        var p = DataStorage.Player;
        // Captures everything the test overwrites, so finally can put it back for the other tests
        // in the collection.
        var (tasks, scores, achieve, arcade) = (p.Tasks, p.Scores, p.Achieve, DataLoader.IsArcade);
        MenuContext ctx = null;
        try
        {
            DataLoader.SwitchToSurvive();
            // One of the three tasks has Progress equal to Value, so the menu's done-task count
            // reads "1".
            p.Tasks = new List<UserTask>
            {
                new UserTask { Value = 3, Progress = 3 }, new UserTask { Value = 3 }, new UserTask { Value = 3 }
            };
            // Only the best-arcade-score achievement is still open, and 600 passes its first tier.
            p.Scores = new List<LevelScores> { new LevelScores { Name = "arcade", Scores = 600 } };
            p.Achieve = new[] { 9, 9, 0, 9 };
            ctx = Menu(out var menu);
            Assert.Same(menu, ctx.CurScreen);
            Assert.Equal("1", menu.GetChild<Text>("txt_task_col").text);
            Assert.True(Shown(menu, "fon_rating"));
            // One claimable achievement gives a rating count of "1".
            Assert.Equal("1", menu.GetChild<Text>("txt_rating_col").text);
            Assert.True(Shown(menu, "txt_best_score"));
            Assert.Contains("600", menu.GetChild<Text>("txt_best_score").text);
        }
        finally
        {
            (p.Tasks, p.Scores, p.Achieve) = (tasks, scores, achieve);
            // The test switched to survival mode, so only a player who started in arcade mode
            // needs switching back.
            if (arcade) DataLoader.SwitchToArcade();
            // ctx stays null when Menu threw, and then there is nothing to destroy.
            if (ctx != null) UnityEngine.Object.DestroyImmediate(ctx.gameObject);
        }
    }

    [Fact]
    public void OptionsSwitchSoundMusicNotificationsAndLanguageAndSaveThem()
    {
        var o = Options.Instance;
        var (sound, music, notifs, left) = (o.SoundsOn, o.MusicOn, o.NotifsOn, DataStorage.Player.IsLeft);
        MenuContext ctx = null;
        // Cleared so the final Assert.Empty sees only errors logged during this test.
        Debug.Errors.Clear();
        try
        {
            // Everything starts on and IsLeft starts true, so each click below is expected to turn
            // one setting off, and the control display is checked against a known side.
            o.SoundsOn = o.MusicOn = o.NotifsOn = true;
            DataStorage.Player.IsLeft = true;
            ctx = Menu(out var menu);
            var musicTrack = ctx.GetChild<AudioSource>("Music");
            Assert.True(musicTrack.isPlaying);
            Ui.Click(menu, "btn_options");
            var opt = Assert.IsType<OptionsWnd>(ctx.CurScreen);
            // With IsLeft true, the options show control_free and hide control_button.
            Assert.True(Shown(opt, "control_free"));
            Assert.False(Shown(opt, "control_button"));

            // Clicking a setting's "on" button turns it off; the asserts below check the three
            // options, the swapped buttons and the stopped music.
            Ui.Click(opt, "sound_on");
            Ui.Click(opt, "music_on");
            Ui.Click(opt, "notification");
            Assert.False(o.SoundsOn || o.MusicOn || o.NotifsOn);
            Assert.True(Shown(opt, "sound_off") && Shown(opt, "music_off") && !Shown(opt, "sound_on"));
            Assert.False(musicTrack.isPlaying);

            // Works because Menu registered the lang node in opt.Nodes.
            opt.ShowNode("lang");
            var lang = opt.GetNode<LangWnd>();
            Ui.Click(lang, "btn_ru");
            Assert.Equal(SystemLanguage.Russian, Lang.Instance.CurLang);
            // The language node closes on its own within these 30 frames, and by then the options
            // are in the stored save.
            EngineHost.Frames(30);
            Assert.False(lang.Visible);
            var saved = Saved("options");
            // GetBool's default is true here, so a missing key fails the assert just as a stored
            // true would; only an explicit false passes.
            Assert.False(saved.GetBool("sound", true) || saved.GetBool("music", true) || saved.GetBool("notifs", true));
            Assert.Equal("Russian", saved.GetKey("lang"));
            Assert.Empty(Debug.Errors);
        }
        finally
        {
            (o.SoundsOn, o.MusicOn, o.NotifsOn, DataStorage.Player.IsLeft) = (sound, music, notifs, left);
            // English is set rather than the language found at the start. DoSave then rewrites the
            // stored save, so later tests that read it see the restored options.
            Lang.Instance.SetLang(SystemLanguage.English);
            Saver.DoSave();
            if (ctx != null) UnityEngine.Object.DestroyImmediate(ctx.gameObject);
        }
    }

    [Fact]
    public void SyncedScoresReachTheServerAndTheTop100ScreenFadesInAfterLogin()
    {
        var p = DataStorage.Player;
        var (scores, vid, name, arcade) = (p.Scores, p.Vid, p.Name, DataLoader.IsArcade);
        ScreenManager ctx = null;
        Debug.Errors.Clear();
        try
        {
            // No set and no arcade task are selected and arcade mode is on, so the score below is
            // stored under "arcade".
            GameData.Set = -1;
            GameData.ArcadeTask = null;
            DataLoader.SwitchToArcade();
            p.Scores = new List<LevelScores>();
            // 777 is the score; 2, 30 and 5 come back in the server row as l, c and b.
            p.SaveScores("arcade", 777, 0, false, 2, 30, 5);
            p.Vid = "vid-top100";
            // & and = separate query parameters, so getting this name back whole in the row shows
            // that the name is sent encoded.
            p.Name = "Buzz & Co=1";
            p.SyncScores();
            JSONNode row = null;
            // SyncScores may reach the server only after some frames, so the top-100 list is
            // fetched up to 50 times, and each fetch itself waits for its answer.
            for (int i = 0; i < 50 && row == null; i++)
            {
                row = RulesTests.Top100Row("vid-top100");
            }
            Assert.NotNull(row);
            Assert.Equal(("777", "2", "30", "5", "Buzz & Co=1"),
                (row.GetKey("s"), row.GetKey("l"), row.GetKey("c"), row.GetKey("b"), row.GetKey("n")));

            ctx = Ui.Add<ScreenManager>(null, "MenuContext");
            var top = Ui.Add<Top100Wnd>(ctx, "top100", ("player_select", typeof(MenuPlayerItem)),
                ("fon", typeof(CanvasGroup)));
            EngineHost.Frame();
            // After one frame the screen's background is still near transparent; Until then waits
            // for it to reach full alpha.
            Assert.True(top.GetChild<CanvasGroup>("fon").alpha < 0.1f);
            Until(() => top.GetChild<CanvasGroup>("fon").alpha == 1);
            Assert.False(Shown(top, "player_select"));
            EngineHost.Frames(30);
            Assert.Empty(Debug.Errors);
        }
        finally
        {
            (p.Scores, p.Vid, p.Name) = (scores, vid, name);
            // Mirror of the start: arcade mode was switched on, so only a player who started in
            // survival mode is switched back.
            if (!arcade) DataLoader.SwitchToSurvive();
            if (ctx != null) UnityEngine.Object.DestroyImmediate(ctx.gameObject);
        }
    }

    [Fact]
    public void RateUsFromTheMenuThanksThePlayerWhenTheStoreAnswers()
    {
        var ctx = Menu(out var menu);
        try
        {
            // Cleared so that the step to 1 after the store's answer can be seen.
            PlayerPrefs.SetInt("TaldaTo_RRREnd", 0);
            Ui.Click(menu, "btn_rate_us");
            var msg = Assert.IsType<MsgWnd>(ctx.CurScreen);
            Assert.Equal("txt_rrr_menutext", msg.ShowTag);
            // Choosing yes returns to the menu but leaves the flag at 0; only the callback below
            // sets it and shows the success message.
            Ui.Click(msg, "btn_yes");
            Assert.Same(menu, ctx.CurScreen);
            Assert.Equal(0, PlayerPrefs.GetInt("TaldaTo_RRREnd"));
            // The store's activity calls back by the object's message name once the player is back.
            MJSDK.instance.AppraiseCompleteCallback("1");
            Assert.Equal("txt_rrr_success", Assert.IsType<MsgWnd>(ctx.CurScreen).ShowTag);
            Assert.Equal(1, PlayerPrefs.GetInt("TaldaTo_RRREnd"));
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(ctx.gameObject);
        }
    }

    [Fact]
    public void ControlsChoiceAndTheJoystickHintAreAskedOnceAndSaved()
    {
        var p = DataStorage.Player;
        var (left, ask, tap) = (p.IsLeft, p.AskControll, p.ShowTapJoy);
        var ctx = Ui.Add<ScreenManager>(null, "GameContext");
        Debug.Errors.Clear();
        // The flags start as for a right-handed player who has not yet been asked, so each step
        // below must change one of them.
        try
        {
            (p.IsLeft, p.AskControll, p.ShowTapJoy) = (false, true, true);
            var controls = Ui.Add<ControlsWnd>(ctx, "controls");
            Child(controls, "btn_control_left", B, typeof(ExToggle));
            Child(controls, "btn_control_right", B, typeof(ExToggle));
            var joy = Ui.Add<TapJoystickWnd>(ctx, "joystick", ("btn_next", B));
            EngineHost.Frame();
            // IsLeft false shows as the right toggle being on.
            Assert.True(controls.GetChild<ExToggle>("btn_control_right").IsOn);
            // Choosing left stores IsLeft and clears AskControll, so the question is not asked
            // again.
            Ui.Click(controls, "btn_control_left");
            Assert.True(p.IsLeft);
            Assert.False(p.AskControll);

            ctx.SwitchScreen("joystick");
            // Opening the joystick hint clears ShowTapJoy at once, so the hint shows only one
            // time.
            Assert.False(p.ShowTapJoy);
            // btn_next stays hidden for the first 180 frames and appears within the next 40.
            EngineHost.Frames(180);
            Assert.False(Shown(joy, "btn_next"));
            EngineHost.Frames(40);
            Assert.True(Shown(joy, "btn_next"));
            var saved = Saved("player");
            Assert.True(saved.GetBool("is_left"));
            // With true as the default, only stored false values pass; missing keys fail.
            Assert.False(saved.GetBool("ask_controll", true) || saved.GetBool("show_tapjoy", true));
            Assert.Empty(Debug.Errors);
        }
        finally
        {
            (p.IsLeft, p.AskControll, p.ShowTapJoy) = (left, ask, tap);
            // Rewrites the stored save from the restored values for tests that read it later.
            Saver.DoSave();
            UnityEngine.Object.DestroyImmediate(ctx.gameObject);
        }
    }

    [Fact]
    public void ASavedPlayerAndOptionsLoadBackIntoFreshObjects()
    {
        var p = DataStorage.Player;
        var o = Options.Instance;
        // Kept so that finally can write these objects back into Saver.Instance and
        // Options.Instance after the fresh objects below are created.
        var saver = Saver.Instance;
        var (left, sound) = (p.IsLeft, o.SoundsOn);
        try
        {
            // Undone in finally by AddCoins(-123).
            p.AddCoins(123);
            p.IsLeft = true;
            o.SoundsOn = false;
            // Writes the save that the fresh Saver reads below.
            Saver.DoSave();

            var fresh = new Saver();
            var p2 = new PlayerModel();
            var o2 = new Options();
            fresh.AddWanter(p2);
            fresh.AddWanter(o2);
            // Loads p2 and o2 from the save written above, each from its own section.
            fresh.Load();
            Assert.Equal(p.Coins, p2.Coins);
            Assert.True(p2.IsLeft);
            Assert.False(o2.SoundsOn);
            // Serializing both players and comparing the text covers every saved field, not just
            // the three checked above.
            JSONNode a = new JSONClass(), b = new JSONClass();
            p.Save(a);
            p2.Save(b);
            Assert.Equal(a.ToString(), b.ToString());
        }
        finally
        {
            typeof(Saver).GetProperty("Instance").SetValue(null, saver);
            typeof(Options).GetProperty("Instance").SetValue(null, o);
            (p.IsLeft, o.SoundsOn) = (left, sound);
            p.AddCoins(-123);
        }
    }

    [Fact]
    public void TutorialFileRunsItsStepsOnTheTalkingHeadAndMarksItsTutorFinished()
    {
        var go = new GameObject("GameContext");
        // The object stays inactive while NitroFx and RainFx are assigned, because Unity holds
        // back Awake for components on an inactive object until it is activated.
        go.SetActive(false);
        var ctx = go.AddComponent<GameContext>();
        ctx.NitroFx = Child(ctx, "nitro");
        ctx.RainFx = Child(ctx, "rain");
        var hud = Ui.Add<GuiScreen>(ctx, "hud");
        var head = Ui.Add<TalkingHeadWnd>(ctx, "talking_head", ("head0", I), ("bubble0", I), ("txt0", T),
            ("head1", I), ("bubble1", I), ("txt1", T), ("arrow", I), ("btn_next", B));
        go.SetActive(true);
        // The chain starts at hello, a left-side step showing the txt_yes text. Its next step,
        // bye, finishes the Attack tutor.
        Resources.Assets["tutorial/test_chain"] = new TextAsset(
            "{\"Start\":\"hello\",\"hello\":{\"side\":\"left\",\"msg\":\"txt_yes\",\"next\":\"bye\"},\"bye\":{\"finish\":\"Attack\"}}");
        try
        {
            // The hud is current before the tutorial, and the assert at the end checks that it is
            // current again after the chain finishes.
            ctx.SwitchScreen("hud");
            var tutor = new TutorManager();
            Assert.False(tutor.IsTutorComplete(Tutor.Attack));
            // Load starts the first step at once, switching to the talking head.
            tutor.Load("test_chain");
            Assert.Same(head, ctx.CurScreen);
            Assert.Equal(Lang.Get("txt_yes"), head.GetChild<Text>("txt0").text);
            // A left-side step fills slot 0, so bubble0 shows and bubble1 stays hidden.
            Assert.True(Shown(head, "bubble0") && !Shown(head, "bubble1"));
            tutor.DoUpdate();
            // The tutor stays busy while a step waits for the player.
            Assert.True(tutor.IsBusy);

            // btn_next plus one update runs bye. That marks Attack complete, frees the tutor and
            // returns to the hud.
            Ui.Click(head, "btn_next");
            tutor.DoUpdate();
            Assert.False(tutor.IsBusy);
            Assert.True(tutor.IsTutorComplete(Tutor.Attack));
            Assert.Same(hud, ctx.CurScreen);
            // Completion is also saved in the "tutor" section, with the tutor's name as key.
            Assert.True(Saved("tutor").GetBool("Attack"));
        }
        finally
        {
            // The injected asset is removed so that later lookups of this path do not find it.
            Resources.Assets.Remove("tutorial/test_chain");
            UnityEngine.Object.DestroyImmediate(go);
        }
    }
}
