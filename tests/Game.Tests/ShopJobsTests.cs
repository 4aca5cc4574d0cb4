/*
 * Tests that drive the shop, upgrade, boost, achievement and bank screens by clicking their
 * buttons, then check the shared player data, PlayerPrefs and the ScreenManager's current screen.
 * Each test builds a manager with Context, adds its screens with named children through Ui.Add,
 * and calls AddDialogs last so the dialogs exist and one frame has run. The tests change global
 * state (DataStorage.Player, GameData.Equips, DataStorage.Inapps, PlayerPrefs and
 * Stores.InappManager.AnswerPaid), and they reset it in Dispose or at their end. The "game"
 * collection keeps xUnit from running them in parallel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Shop, upgrade, boosts, achievements and bank jobs, each through its screens' buttons under a
/// ScreenManager holding the screens the job switches to.
/// </summary>
[Collection("game")]
public class ShopJobsTests : IDisposable
{
    /// <summary>
    /// GameObjects created by a test; Dispose destroys each one so screens don't leak into the next
    /// test.
    /// </summary>
    private readonly List<GameObject> _roots = new List<GameObject>();

    private static PlayerModel Player => DataStorage.Player;

    /// <summary>
    /// xUnit calls this after each test. It resets the paid-answer flag and OffAdv, which the store
    /// tests set to true.
    /// </summary>
    public void Dispose()
    {
        _roots.ForEach(UnityEngine.Object.DestroyImmediate);
        Stores.InappManager.AnswerPaid = false;
        Player.OffAdv = false;
    }

    /// <summary>
    /// Pairs each child name with one component type, e.g. Of(typeof(Text), "a", "b") gives [("a",
    /// Text), ("b", Text)].
    /// </summary>
    private static (string, Type)[] Of(Type t, params string[] names) => names.Select(n => (n, t)).ToArray();

    /// <summary>
    /// Flattens several Of groups into the single list of child specs that Ui.Add takes.
    /// </summary>
    private static (string, Type)[] Kids(params (string, Type)[][] groups) => groups.SelectMany(g => g).ToArray();

    private static void SetBalance(int coins, int jems)
    {
        // Pays the difference from the current balance so the balance lands on the target. For
        // example, with 1200 coins and a target of 999 it pays 201, and the tests later assert
        // these exact balances.
        Player.Pay(ResType.Coin, Player.Coins - coins, ResPlace.Store);
        Player.Pay(ResType.Jem, Player.Jems - jems, ResPlace.Store);
    }

    /// <summary>
    /// A context with the shared dialogs; the screens a test adds after it come first, so the
    /// first of them is current once Start runs.
    /// </summary>
    private ScreenManager Context()
    {
        // Only the manager's root goes into _roots, so screens added under it are destroyed with
        // it.
        var m = new GameObject("ctx").AddComponent<ScreenManager>();
        _roots.Add(m.gameObject);
        return m;
    }

    private static void AddDialogs(ScreenManager m)
    {
        // Children are named as the tests later read them: btn_yes closes a message, txt_val shows
        // a shortfall, txt_gold and txt_jem show rewards.
        Ui.Add<MsgWnd>(m, "message", Kids(Of(typeof(Text), "txt_desc", "txt_yes", "txt_no"), Of(typeof(Button), "btn_yes", "btn_no", "btn_ok")));
        Ui.Add<NotEnoughtWnd>(m, "not_enough", Of(typeof(Text), "txt_val", "txt_ribbon").Append(("icon", typeof(Image))).ToArray());
        // item_gold and item_jem are given a null type, so no component type is named for them.
        Ui.Add<MsgRewardWnd>(m, "message_reward", ("item_gold", null), ("item_jem", null), ("txt_gold", typeof(Text)), ("txt_jem", typeof(Text)));
        // Clears the captured errors and then runs one frame so the screens' Start methods run.
        // The test fails if any screen logged an error while starting, for example over a child it
        // could not find.
        UnityEngine.Debug.Errors.Clear();
        EngineHost.Frame();
        Assert.Empty(UnityEngine.Debug.Errors);
    }

    private static string TextOf(Component root, string name) => ((ExtMonoBeh)root).GetChild<Text>(name).text;

    /// <summary>
    /// activeSelf reads the object's own flag, not whether its parents are active.
    /// </summary>
    private static bool Shown(Component root, string name) => ((ExtMonoBeh)root).GetChild<Component>(name).gameObject.activeSelf;

    [Fact]
    public void BuyingAFlyerAsksFirstThenTakesTheCoinsAndShortCoinsShowTheShortfall()
    {
        // With bug0 not owned, the shop offers buy rather than take.
        Player.Bugs.RemoveAll(b => b.Id == "bug0");
        Player.curFlyer = 1; // bug0: 1000 coins
        // One coin short of the 1000 price, so the shortfall shown is "1".
        SetBalance(999, 0);
        var m = Context();
        Ui.Add<GuiScreen>(m, "menu");
        var shop = Ui.Add<ShopWnd>(m, "shop", Kids(
            Of(typeof(Text), "txt_title", "txt_price", "txt_pricemsg"),
            Of(typeof(Image), "price", "btn_up_disable", "btn_get_disable", "btn_arrow_left_disable", "btn_arrow_right_disable"),
            Of(typeof(Button), "btn_up", "btn_buy", "btn_take", "btn_get", "btn_arrow_left", "btn_arrow_right")));
        Ui.Add<ParamItem>(shop, "item", Of(typeof(Text), "txt_name", "txt_param"));
        AddDialogs(m);
        m.SwitchScreen("shop");

        Ui.Click(shop, "btn_buy");
        Assert.Equal("not_enough", m.CurScreen.name);
        Assert.Equal("1", TextOf(m.CurScreen, "txt_val"));
        // Shown again with three stats instead of five, the two spare rows are hidden.
        var ups = DataStorage.Bugs["bug0"].ups;
        var allUps = ups.ToList();
        // Drops the last two of the five stats before the shop redraws on returning. The finally
        // block restores them because DataStorage.Bugs is shared by every test.
        ups.RemoveRange(3, 2);
        try
        {
            m.MoveScreenBack();
        }
        finally
        {
            ups.Clear();
            ups.AddRange(allUps);
        }
        // Passing true also counts inactive items, so only the activeSelf check tells the shown
        // rows apart.
        Assert.Equal(3, shop.GetComponentsInChildren<ParamItem>(true).Count(i => i.gameObject.activeSelf));

        Player.AddCoins(1);
        Ui.Click(shop, "btn_buy");
        // ShowTag is the text key of the confirm dialog. The coins and the bug are still unchanged
        // until yes is clicked.
        Assert.Equal("txt_shop_askbuy", m.CurScreen.ShowTag);
        Assert.DoesNotContain(Player.Bugs, b => b.Id == "bug0");
        Ui.Click(m.CurScreen, "btn_yes");
        Assert.Equal(0, Player.Coins);
        Assert.Contains(Player.Bugs, b => b.Id == "bug0");
        Assert.True(Shown(shop, "btn_take"));
        Assert.False(Shown(shop, "btn_buy"));

        Ui.Click(shop, "btn_take");
        Assert.Equal(1, Player.Flyer);
        Assert.Equal("menu", m.CurScreen.name);
        // Undoes the purchase so other tests see bee0-era state.
        Player.Flyer = 0;
        Player.Bugs.RemoveAll(b => b.Id == "bug0");
    }

    [Fact]
    public void UpgradingAParameterAsksThenRaisesItsLevelAndPaysJems()
    {
        var fly = Player.Bugs.First(b => b.Id == "bee0");
        // Level 0 makes the first price 2 jems; with 1 jem the shortfall is 1.
        fly.Ups[0] = 0;
        Player.curFlyer = 0;
        SetBalance(0, 1); // upgrade_price[0] is 2 jems
        var m = Context();
        var wnd = Ui.Add<UpgradeWnd>(m, "upgrade");
        var items = Enumerable.Range(0, 5).Select(i => Ui.Add<UpgradeItem>(wnd, "item" + i, Kids(
            Of(typeof(Text), "txt_name", "txt_price_up"), Of(typeof(Button), "btn_up"),
            Of(typeof(Toggle), "item"), Of(typeof(Image), "complete")))).ToArray();
        AddDialogs(m);
        var param = fly.Params.ups[0];
        var before = fly.Params.GetParamVal(param.param);

        Ui.Click(items[0], "btn_up");
        Assert.Equal("not_enough jem 1", m.CurScreen.name + " " + m.CurScreen.ShowTag + " " + m.CurScreen.ShowParam);
        m.MoveScreenBack();

        Player.AddJems(1);
        Ui.Click(items[0], "btn_up");
        Assert.Equal("txt_shop_askupgrade", m.CurScreen.ShowTag);
        Ui.Click(m.CurScreen, "btn_yes");
        Assert.Equal(1, fly.Ups[0]);
        Assert.Equal(0, Player.Jems);
        // The parameter rises by one step, compared to 3 decimal places. The next price shown is
        // then the level 1 price, 3.
        Assert.Equal(before + param.step, fly.Params.GetParamVal(param.param), 3);
        Assert.Equal("3", TextOf(items[0], "txt_price_up"));
    }

    [Fact]
    public void UsingAHelmetFillsTheFirstFreeSlotAndWithNoneFreeABuyChargesNothing()
    {
        // Cleared slots read Equip.None, as the first assertion after a use expects.
        Array.Clear(GameData.Equips);
        GameData.Equips[0] = Equip.Umbrella;
        SetBalance(60, 0); // helmet_price[0] is 50
        // Made with no parent, so it is added to _roots itself.
        var item = Ui.Add<BoostItem>(null, "helmet", Kids(Of(typeof(Text), "txt_support_coin"), Of(typeof(Button), "btn_buy", "btn_use")));
        _roots.Add(item.gameObject);
        // The item's type is private, so reflection sets it to Helmet.
        typeof(BoostItem).GetField("_type", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(item, Equip.Helmet);

        Ui.Click(item, "btn_use");
        Assert.Equal(new[] { Equip.Umbrella, Equip.Helmet, Equip.None, Equip.None, Equip.None }, GameData.Equips);
        // Three more uses fill slots 2 to 4, so all five slots are taken.
        Ui.Click(item, "btn_use");
        Ui.Click(item, "btn_use");
        Ui.Click(item, "btn_use");

        // With no free slot the buy leaves the coins at 60 and the slots as they were.
        Ui.Click(item, "btn_buy");
        Assert.Equal(60, Player.Coins);
        Assert.Equal(new[] { Equip.Umbrella, Equip.Helmet, Equip.Helmet, Equip.Helmet, Equip.Helmet }, GameData.Equips);
        Array.Clear(GameData.Equips);
    }

    [Fact]
    public void ClaimingAReachedAchievementGivesItsJemsAndMovesToTheNextTier()
    {
        // One video watched reaches tier 0 (needs 1) but not tier 1 (needs 3). Achieve[3] belongs
        // to the fourth button, btn_achieve4.
        PlayerPrefs.SetInt("TaldaTo_Video_Count", 1); // videos watched: tier 0 needs 1, tier 1 needs 3
        Player.Achieve[3] = 0;
        var jems = Player.Jems;
        var m = Context();
        var wnd = Ui.Add<AchieveWnd>(m, "achieve", Enumerable.Range(1, 4).SelectMany(i => Kids(
            Of(typeof(Text), "txt_achieve" + i, "txt_reward" + i, "txt_reward" + i + "_dis"),
            Of(typeof(Button), "btn_achieve" + i), Of(typeof(Image), "btn_achieve" + i + "_dis"))).ToArray());
        AddDialogs(m);
        Assert.True(Shown(wnd, "btn_achieve4"));

        Ui.Click(wnd, "btn_achieve4");
        Assert.Equal(jems + 1, Player.Jems);
        Assert.Equal(1, Player.Achieve[3]);
        Assert.Equal("txt_achieve_success", m.CurScreen.ShowTag);
        Ui.Click(m.CurScreen, "btn_yes");
        // Closing the success dialog returns to the achievements window, which now shows the
        // claimed tier disabled.
        Assert.Same(wnd, m.CurScreen);
        Assert.False(Shown(wnd, "btn_achieve4"));
        Assert.True(Shown(wnd, "btn_achieve4_dis"));
    }

    private BankCoinsWnd BankCoins(out ScreenManager m)
    {
        // Resets the coin-video counter so each bank test starts from the same state.
        PlayerPrefs.SetInt("TaldaTo_Video_Coins_Times", 0);
        m = Context();
        var wnd = Ui.Add<BankCoinsWnd>(m, "bank_coin", Kids(
            Of(typeof(Text), "txt_coin0", "txt_bonus_count0", "txt_bonus_timer0", "txt_coin1", "txt_coin2", "txt_coin3", "txt_buy1", "txt_buy2", "txt_buy3"),
            Of(typeof(Image), "bonus0", "btn_buy0_dis"), Of(typeof(Button), "btn_buy0", "btn_buy1")));
        AddDialogs(m);
        return wnd;
    }

    /// <summary>
    /// Runs show with the named product out of the in-app list, then puts it back.
    /// </summary>
    private static void WithoutProduct(string sku, Action show)
    {
        int at = DataStorage.Inapps.FindIndex(x => x.Sku == sku);
        var product = DataStorage.Inapps[at];
        DataStorage.Inapps.RemoveAt(at);
        try
        {
            show();
        }
        finally
        {
            DataStorage.Inapps.Insert(at, product);
        }
    }

    [Fact]
    public void BuyingACoinPackPaysItsJemsAndShortJemsShowTheShortfall()
    {
        // 5 jems is one short of the 6 the pack costs.
        SetBalance(0, 5); // coins1: 300 coins for 6 jems
        var bank = BankCoins(out var m);

        Ui.Click(bank, "btn_buy1");
        Assert.Equal("not_enough jem 1", m.CurScreen.name + " " + m.CurScreen.ShowTag + " " + m.CurScreen.ShowParam);
        m.MoveScreenBack();

        Player.AddJems(1);
        Ui.Click(bank, "btn_buy1");
        Assert.Equal(0, Player.Jems);
        Assert.Equal(300, Player.Coins);
        Assert.Equal("message_reward", m.CurScreen.name);
        Assert.Equal("300", TextOf(m.CurScreen, "txt_gold"));
    }

    [Fact]
    public void WatchingTheBankVideoGivesEightyCoinsAndTheDailyLimitThenHidesIt()
    {
        // Today's count is one below the limit of 10, so one video plays before the button hides.
        PlayerPrefs.SetInt("TaldaTo_Video_Coins_Today", 9); // limit 10 a day
        var coins = Player.Coins;
        var bank = BankCoins(out var m);
        Assert.True(Shown(bank, "btn_buy0"));

        // In the editor player a video is always there and completes at once.
        Ui.Click(bank, "btn_buy0");
        Assert.Equal(coins + 80, Player.Coins);
        Assert.Equal(10, PlayerPrefs.GetInt("TaldaTo_Video_Coins_Today", 0));
        Assert.Equal("80", TextOf(m.CurScreen, "txt_gold"));
        Assert.False(Shown(bank, "btn_buy0"));
        Assert.True(Shown(bank, "btn_buy0_dis"));
        Assert.False(Shown(bank, "bonus0"));

        // Without its video product the window still shows, with no video to offer.
        PlayerPrefs.SetInt("TaldaTo_Video_Coins_Today", 0);
        // Going back closes the reward dialog, and the bank redraws while adv_coins is absent.
        WithoutProduct("adv_coins", () => m.MoveScreenBack());
        Assert.Same(bank, m.CurScreen);
        Assert.Equal("( 0 / 0 )", TextOf(bank, "txt_bonus_count0"));
        Assert.False(Shown(bank, "btn_buy0"));
    }

    [Fact]
    public void SubscribingThroughTheStoreUnlocksTheDailyClaimOfThreeJemsOnce()
    {
        // Starts with no subscription and no daily claim taken.
        PlayerPrefs.SetInt("TaldaTo_Subscribe", 0);
        PlayerPrefs.SetInt("TaldaTo_SubscribeGold", 0);
        var jems = Player.Jems;
        var m = Context();
        var sub = Ui.Add<BankSubWnd>(m, "bank_sub", Kids(
            Of(typeof(Text), "txt_Buy1", "txt_Buy2", "txt_Get2", "txt_GetDis2"),
            Of(typeof(Button), "btn_Buy", "btn_Get", "btn_Restore"), Of(typeof(Image), "btn_Get_dis")));
        AddDialogs(m);

        // Restore with an unpaid answer opens no dialog.
        Ui.Click(sub, "btn_Restore");
        Assert.Same(sub, m.CurScreen);
        Ui.Click(sub, "btn_Buy");
        Assert.Equal("txt_shop_buyfailed", m.CurScreen.ShowTag);
        Ui.Click(m.CurScreen, "btn_yes");
        Assert.True(Shown(sub, "btn_Buy"));
        Assert.False(Shown(sub, "btn_Get"));

        // Makes the store answer purchases as paid.
        Stores.InappManager.AnswerPaid = true;
        Ui.Click(sub, "btn_Buy");
        Assert.Equal("txt_shop_buysuccess", m.CurScreen.ShowTag);
        Ui.Click(m.CurScreen, "btn_yes");
        Assert.False(Shown(sub, "btn_Buy"));
        Assert.True(Shown(sub, "btn_Get"));

        // The claim gives 3 jems once, then the button shows its disabled form.
        Ui.Click(sub, "btn_Get");
        Assert.Equal(jems + 3, Player.Jems);
        Assert.Equal("3", TextOf(m.CurScreen, "txt_jem"));
        Assert.False(Shown(sub, "btn_Get"));
        Assert.True(Shown(sub, "btn_Get_dis"));
        // Clears the subscription so later tests start unsubscribed.
        PlayerPrefs.SetInt("TaldaTo_Subscribe", 0);
    }

    [Fact]
    public void AJemPackTapGrantsNothingWhenUnpaidAndItsJemsOnceAndNoAdsWhenPaid()
    {
        PlayerPrefs.SetInt("TaldaTo_Video_Jems_Times", 0);
        SetBalance(0, 0);
        var m = Context();
        var bank = Ui.Add<BankJemWnd>(m, "bank_jem", Kids(
            Of(typeof(Text), "txt_coin0", "txt_bonus_count0", "txt_bonus_timer0", "txt_jem1", "txt_jem2", "txt_jem3", "txt_buy_jem1", "txt_buy_jem2", "txt_buy_jem3"),
            Of(typeof(Image), "bonus0", "btn_buy0_dis"), Of(typeof(Button), "btn_buy0", "btn_buy1")));
        // One object serves all three item fields the window uses.
        bank._item1 = bank._item2 = bank._item3 = new GameObject("items");
        _roots.Add(bank._item1);
        AddDialogs(m);

        Ui.Click(bank, "btn_buy1");
        Assert.Equal("txt_shop_buyfailed", m.CurScreen.ShowTag);
        Assert.Equal(0, Player.Jems);
        Assert.False(Player.OffAdv);
        Ui.Click(m.CurScreen, "btn_yes");

        Stores.InappManager.AnswerPaid = true;
        Ui.Click(bank, "btn_buy1");
        Assert.Equal("txt_shop_buysuccess", m.CurScreen.ShowTag);
        // The paid pack gives 30 jems and turns ads off in the same purchase.
        Assert.Equal(30, Player.Jems);
        Assert.True(Player.OffAdv);

        // Without its video product the window still shows, with no video to offer.
        WithoutProduct("adv_jems", () => Ui.Click(m.CurScreen, "btn_yes"));
        Assert.Same(bank, m.CurScreen);
        Assert.Equal("( 0 / 0 )", TextOf(bank, "txt_bonus_count0"));
        Assert.False(Shown(bank, "btn_buy0"));
    }

    [Fact]
    public void ThePaidRemoveAdsButtonTurnsAdsOffWithoutOtherReward()
    {
        SetBalance(5, 5);
        var m = Context();
        AddDialogs(m);
        // The object's own name is passed to Ui.Click to find its button.
        var go = new GameObject("btn_add_remove");
        _roots.Add(go);
        go.AddComponent<Button>();
        var btn = go.AddComponent<InappButton>();
        // The sku field is private, so reflection sets it to remove_ads.
        typeof(InappButton).GetField("_sku", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(btn, Inapps.remove_ads);

        Stores.InappManager.AnswerPaid = true;
        Ui.Click(btn, "btn_add_remove");
        Assert.True(Player.OffAdv);
        // Coins and jems stay at 5 each; only OffAdv changes.
        Assert.Equal((5, 5), (Player.Coins, Player.Jems));
        Assert.Equal("txt_shop_buysuccess", m.CurScreen.ShowTag);
    }
}
