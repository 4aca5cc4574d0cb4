/*
 * Checks the game's screen, node, timer and pager framework by driving a frame loop through
 * EngineHost. Each test builds its screens and components under its own root object: screens are
 * added with Ui.Add under a ScreenManager, and timers and fades are advanced by frames of a chosen
 * length. Dispose destroys the root after each test. The "game" collection makes these tests share
 * the GameFixture's loaded game and never run at the same time as other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the jobs rest on: screen switching and nodes, clones, timers and enum values.
/// </summary>
[Collection("game")]
public class FrameworkTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh root, and its
    /// ScreenManager and screens hang under it.
    /// </summary>
    private readonly GameObject _root = new GameObject("ctx");

    /// <summary>
    /// DestroyImmediate removes the root and everything under it at once, not at the end of a
    /// frame, so nothing carries into the next test.
    /// </summary>
    public void Dispose()
    {
        UnityEngine.Object.DestroyImmediate(_root);
    }

    /// <summary>
    /// Records its OnStart, OnShow (with the tag) and clicks.
    /// </summary>
    private class Probe : GuiScreen
    {
        public readonly List<string> Log = new List<string>();

        protected override void OnStart() => Log.Add("start");

        /// <summary>
        /// ShowTag is empty when a screen is shown with no tag, which gives the entry "show " with
        /// a trailing space.
        /// </summary>
        protected override void OnShow() => Log.Add("show " + ShowTag);

        protected override void OnBtnClick(string btn, ClickAction action) => Log.Add("click " + btn);
    }

    [Fact]
    public void ScreensSwitchAtOnceWithTheirTagAndGoBackOneOrToANamedScreen()
    {
        var m = _root.AddComponent<ScreenManager>();
        var menu = Ui.Add<Probe>(m, "menu");
        var msg = Ui.Add<Probe>(m, "message", ("btn_yes", typeof(Button)));
        var shop = Ui.Add<Probe>(m, "shop");
        // Screens start only once a frame has run, so the asserts come after one Frame.
        EngineHost.Frame();
        Assert.Same(menu, m.CurScreen);
        Assert.False(msg.Visible);
        Assert.Equal(new[] { "start", "show " }, menu.Log);

        // The word after the screen name becomes the shown screen's ShowTag, so "message
        // txt_shop_askbuy" shows message with the tag txt_shop_askbuy.
        m.SwitchScreen("message txt_shop_askbuy");
        Assert.Same(msg, m.CurScreen);
        Assert.Equal(new[] { "start", "show txt_shop_askbuy" }, msg.Log);
        Ui.Click(msg, "btn_yes");
        Assert.Equal("click btn_yes", msg.Log.Last());

        m.SwitchScreen("shop");
        // Going back from shop returns to message and calls its OnShow again with the same tag, so
        // its log gains a second "show txt_shop_askbuy" but no second "start".
        m.MoveScreenBack();
        Assert.Same(msg, m.CurScreen);
        Assert.False(shop.Visible);
        Assert.Equal(new[] { "start", "show txt_shop_askbuy", "click btn_yes", "show txt_shop_askbuy" }, msg.Log);

        m.SwitchScreen("shop");
        // A named target skips past message straight to menu and hides every other screen; menu's
        // log gains one "show " for this return and none for the earlier switches away from it.
        m.MoveScreenBack("menu");
        Assert.Same(menu, m.CurScreen);
        Assert.True(menu.Visible);
        Assert.False(msg.Visible || shop.Visible);
        Assert.Equal(new[] { "start", "show ", "show " }, menu.Log);
    }

    [Fact]
    public void ANodeStringWithTwoSpacesGivesAnEmptyTagAndTheParamAndBackHidesTheNode()
    {
        var m = _root.AddComponent<ScreenManager>();
        var tasks = Ui.Add<Probe>(m, "task");
        var node = Ui.Add<DeleteTaskWnd>(tasks, "node_task_delete", ("btn_close", typeof(Button)));
        // A ClickAction whose Action is "_back_" makes the close button go back, which for a node
        // hides the node and leaves its screen current.
        node.GetChild<Button>("btn_close").gameObject.AddComponent<ClickAction>().Action = "_back_";
        node.Visible = false;
        tasks.Nodes = new[] { node.gameObject };
        EngineHost.Frame();

        // The two spaces split the string into the node name, an empty tag and "3", so ShowTag is
        // "" and ShowParam is 3.
        tasks.ShowNode("node_task_delete  3");
        Assert.True(node.Visible);
        Assert.Equal("", node.ShowTag);
        Assert.Equal(3, node.ShowParam);
        Assert.Same(tasks, node.Parent);

        Ui.Click(node, "btn_close");
        Assert.False(node.Visible);
        Assert.Same(tasks, m.CurScreen);
        Assert.True(tasks.Visible);
    }

    [Fact]
    public void AWaitAddedTwiceFiresOnceAtItsTimeAndAFadeReachesItsAlpha()
    {
        int fired = 0;
        var wait = new TweenWait(0.1f, _ => fired++);
        // The constructor already registers the wait, as the later test shows, so this Add is the
        // second registration; the wait must still fire only once.
        TimersManager.Add(wait);
        var group = _root.AddComponent<CanvasGroup>();
        new TweenFade(0.1f, group, 0f);

        // Two frames of 0.04 s make 0.08 s, short of 0.1 s, so nothing has fired yet; a linear
        // fade from 1 would sit at 0.2 here, inside the checked range.
        EngineHost.Frames(2, 0.04f);
        Assert.Equal(0, fired);
        Assert.InRange(group.alpha, 0.1f, 0.3f);
        // Three more frames bring the total to 0.2 s, past 0.1 s, so the wait has fired once and
        // the fade has ended exactly at 0.
        EngineHost.Frames(3, 0.04f);
        Assert.Equal(1, fired);
        Assert.Equal(0f, group.alpha);
    }

    [Fact]
    public void RemovingAllDayTimeTweensLeavesTheOtherTimersRunning()
    {
        int fired = 0;
        var day = new TweenDayTime(0.05f, 12f);
        new TweenWait(0.05f, _ => fired++);

        // Three frames of 0.04 s make 0.12 s, which is past both 0.05 s lengths; the removed
        // day-time tween never finishes, while the wait fires.
        TimersManager.RemoveAllByType(typeof(TweenDayTime));
        EngineHost.Frames(3, 0.04f);
        Assert.Equal(1, fired);
        Assert.False(day.IsDone);
    }

    [Fact]
    public void PageDotsFollowTheScrollerAndAPageAtTheFarEndIsReportedOnce()
    {
        var view = Ui.Kid(_root, "view", typeof(ScrollRect));
        view.AddComponent<RectTransform>().sizeDelta = new Vector2(1000, 0);
        var scroller = view.GetComponent<ScrollRect>();
        scroller.content = Ui.Kid(view, "content").AddComponent<RectTransform>();
        // Content three times the 1000-wide view gives the three pages of dots.
        scroller.content.sizeDelta = new Vector2(3000, 0);
        // Resting at the far end gives index 3, one past the last of three dots.
        scroller.normalizedPosition = new Vector2(1, 0);
        var pager = Ui.Add<Pager>(_root.transform, "pager", ("spot", typeof(Image)));
        pager.Scroller = scroller;
        int changes = 0;
        pager.OnChangeCurrent = () => changes++;

        // From index 3 at the far end, the pager settles on page 2, the last dot, and calls
        // OnChangeCurrent once across the three frames.
        EngineHost.Frames(3);

        Assert.Equal((1, 2), (changes, pager.Current));
    }

    [Fact]
    public void RandomBendsLieBelowRandomAndTheCoinContinueIsOneValue()
    {
        // RunnerController draws (BendDir)Random.Range(0, 6).
        Assert.True((int)BendDir.Random >= 6);
        // ContinueCoins and ContinueItem share ContinueCoin's value, so all three compare equal,
        // and a switch can hold only one case label for them.
        Assert.Equal(LooseItemType.ContinueCoin, LooseItemType.ContinueCoins);
        Assert.Equal(LooseItemType.ContinueCoin, LooseItemType.ContinueItem);
    }
}
