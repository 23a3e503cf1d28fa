/*
 * Drives the draw screen through OpenEggUI.Show and its button methods. The tests check labels,
 * item counts, the store's last request and the captured log lines. Before each test acts, it
 * grants what it needs or reads the current counts, so it holds whatever earlier tests left
 * behind.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The managers are static singletons: the tests run one at a time and assert on changes.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class OpenEggTests
{
    /// <summary>
    /// The parameter always carries NUMS 30, false and OpenEggReason.NONE. The change flag selects
    /// the fragment view, as FragmentViewShowsCountAgainstNeed checks.
    /// </summary>
    static OpenEggUI Open(OpenEggFrom from, int itemId, int fragmentId, bool change = false)
    {
        OpenEggUI.Show(from, new OpenEggParam(itemId, fragmentId, 30, false, OpenEggParam.OpenEggReason.NONE), 0, change);
        return OpenEggUI.instance;
    }

    static int Count(int itemId) => ItemManager.instance.GetItem(itemId).Count;

    /// <summary>
    /// One entry per drawn item, since EggRewardUI joins item names with line breaks.
    /// </summary>
    static string[] Rewards => EggRewardUI.instance.labItems.text.Split('\n');

    /// <summary>
    /// The finally restores the console even if press throws, so later output is not lost.
    /// Debug.Log writes to Console here, so its lines land in the capture.
    /// </summary>
    static string Logs(Action press)
    {
        var console = Console.Out;
        var logs = new StringWriter();
        Console.SetOut(logs);
        try { press(); } finally { Console.SetOut(console); }
        return logs.ToString();
    }

    /// <summary>
    /// Fragment id -1 puts the pet name on the banner, and 4 puts the fragment name. The 宠物 normal
    /// price, 30 of item 3, shows with item 3's sprite icon_diamond.
    /// </summary>
    [Fact]
    public void OpenShowsBannerPricesWalletAndIcon()
    {
        var ui = Open(OpenEggFrom.宠物, 101, -1);
        Assert.Equal("Dragon", ui.labRewardName.text);
        ui = Open(OpenEggFrom.宠物, 101, 4);
        Assert.True(ui.rlReward.activeSelf);
        Assert.Equal("Dragon fragment", ui.labRewardName.text);
        Assert.Equal("30", ui.mPayNormal.labPrice.text);
        Assert.Equal("icon_diamond", ui.mPayNormal.spCurrency.spriteName);
        Assert.Equal(Count(2).ToString(), ui.coinNum.text);
        Assert.StartsWith("egg_icon_", ui.myIconShow.icon.spriteName);
        Assert.True(ui.NormalEggPart.activeSelf);
        Assert.Equal(Vector3.zero, ui.CenterPart.transform.localPosition);
    }

    [Fact]
    public void FragmentViewShowsCountAgainstNeed()
    {
        // Emptying the Dragon fragments makes the view read 0/30 in red, and in this view the
        // centre part sits at y 158.
        ItemManager.instance.UseItem(ItemID.PET_FRAGMENT_0, Count(4));
        var ui = Open(OpenEggFrom.宠物, 101, 4, true);
        Assert.False(ui.NormalEggPart.activeSelf);
        Assert.Equal("frag_dragon", ui.FrgmIcon.spriteName);
        Assert.Equal("0/30", ui.FrgmCountLbl.text + ui.FrgmNeedLbl.text);
        Assert.Equal(Color.red, ui.FrgmCountLbl.color);
        Assert.Equal(158, ui.CenterPart.transform.localPosition.y);
    }

    [Fact]
    public void RejectedTargetFallsBackToPlainDraw()
    {
        // There is no (宠物, 102) pool, so the banner is hidden. The test expects NONE's prices: 100
        // coins and a money price shown as 30  元.
        var ui = Open(OpenEggFrom.宠物, 102, 5);
        Assert.False(ui.rlReward.activeSelf);
        Assert.Equal("100", ui.mPayNormal.labPrice.text);
        Assert.Equal("30  元", ui.mPaySuper.labNormal.text);
    }

    [Fact]
    public void SingleDrawPaysInCoinsOrDiamondsAndGrantsOneReward()
    {
        var activity = ActiveValueManager.instance.activityValues;
        // The coin grant covers NONE's 100-coin price. This draw logs egg 1, grants one reward and
        // leaves the 抽奖界面 activity tally unchanged, while the later diamond draw for 宠物 raises it
        // by one.
        ItemManager.instance.AddItem(2, 100);
        var ui = Open(OpenEggFrom.NONE, -1, -1);
        var coins = Count(2);
        activity.TryGetValue(ActiveValueSrcID.抽奖界面, out var before);
        Assert.Contains("CollectInfo egg 1", Logs(ui.OnNormalEgg));
        Assert.Equal(coins - 100, Count(2));
        Assert.Single(Rewards);
        activity.TryGetValue(ActiveValueSrcID.抽奖界面, out var after);
        Assert.Equal(before, after);

        ItemManager.instance.AddItem(3, 30);
        ui = Open(OpenEggFrom.宠物, 101, 4);
        var diamonds = Count(3);
        ui.OnNormalEgg();
        Assert.Equal(diamonds - 30, Count(3));
        Assert.Equal(before + 1, activity[ActiveValueSrcID.抽奖界面]);
    }

    [Fact]
    public void TenDrawPadsTheRoundWithFragmentsAndGrantsTheTarget()
    {
        var pool = OpenEggManager.Instance.GetOpenEggItem(OpenEggFrom.宠物, 101);
        // The cursor is reset so round 0 is drawn. That round has seven entries, one of them the
        // -1 target, yet the test expects ten rewards, pet 101 plus one and three more Dragon
        // fragments. The cursor then moves on to round 1.
        pool.cursor = 0;
        ItemManager.instance.AddItem(3, 280);
        var ui = Open(OpenEggFrom.宠物, 101, 4);
        int pets = Count(101), fragments = Count(4);
        ui.OnSuperEgg();
        Assert.Equal(10, Rewards.Length);
        Assert.Contains("Dragon x1", Rewards);
        Assert.Equal(pets + 1, Count(101));
        Assert.Equal(fragments + 3, Count(4));
        Assert.Equal(1, pool.cursor);
    }

    [Fact]
    public void StoreIsAskedWhenShortOrForMoneyAndUnpaidDrawsNothing()
    {
        var ui = Open(OpenEggFrom.宠物, 101, 4);
        // Emptying diamonds makes the 280-diamond ten-draw short, so the store is asked for item
        // 3, count 280. The store answers unpaid, so nothing is drawn.
        ItemManager.instance.UseItem(ItemID.DIAMOUND, Count(3));
        Assert.DoesNotContain("CollectInfo", Logs(ui.OnSuperEgg));
        Assert.Equal((3, 280), (PaymentManager.instance.lastItemId, PaymentManager.instance.lastCount));

        ui = Open(OpenEggFrom.NONE, -1, -1);
        var coins = Count(2);
        // NONE's ten-draw is priced in money, and the test expects a request for item 1160, count
        // 2.
        Assert.DoesNotContain("CollectInfo", Logs(ui.OnSuperEgg));
        Assert.Equal((1160, 2), (PaymentManager.instance.lastItemId, PaymentManager.instance.lastCount));

        // A paid answer grants ten rewards without spending coins.
        PaymentManager.instance.payNext = true;
        Assert.Contains("CollectInfo", Logs(ui.OnSuperEgg));
        Assert.Equal(10, Rewards.Length);
        Assert.Equal(coins, Count(2));
    }

    [Fact]
    public void LabelsFollowItemCounts()
    {
        var ui = Open(OpenEggFrom.宠物, 101, 4, true);
        ItemManager.instance.AddItem(2, 7);
        Assert.Equal(Count(2).ToString(), ui.coinNum.text);
        // Adding 30 reaches pet 101's need of 30 whatever the count was before, so the label turns
        // green.
        ItemManager.instance.AddItem(4, 30);
        Assert.Equal(Count(4).ToString(), ui.FrgmCountLbl.text);
        Assert.Equal(Color.green, ui.FrgmCountLbl.color);
    }

    [Fact]
    public void CloseStopsFollowingAndShopOpensItsPanel()
    {
        var ui = Open(OpenEggFrom.NONE, -1, -1);
        // After two shows and one close, the coin label no longer follows AddItem.
        Open(OpenEggFrom.NONE, -1, -1);
        ui.ShowShop();
        Assert.True(UIManager.instance.panels["ShopUI"].activeSelf);
        ui.OnClose();
        Assert.False(ui.gameObject.activeSelf);
        var coins = ui.coinNum.text;
        ItemManager.instance.AddItem(2, 1);
        Assert.Equal(coins, ui.coinNum.text);
    }

    [Fact]
    public void CoinsComeBeforeDiamondsAndNoPriceShowsZeroMoney()
    {
        var ui = Open(OpenEggFrom.NONE, -1, -1);
        // RefreshPay is private, so it is reached by reflection with a price config and a price
        // widget. When both are set, the coin price wins: 5 coins, not 7 diamonds. An empty config
        // hides rlPay1 and shows 0  元.
        var refreshPay = typeof(OpenEggUI).GetMethod("RefreshPay", BindingFlags.NonPublic | BindingFlags.Instance);
        refreshPay.Invoke(ui, new object[] { new PayConfigItem { priceInCoin = 5, priceInDiamond = 7 }, ui.mPayNormal });
        Assert.Equal("5 icon_coin", ui.mPayNormal.labPrice.text + " " + ui.mPayNormal.spCurrency.spriteName);
        refreshPay.Invoke(ui, new object[] { new PayConfigItem(), ui.mPayNormal });
        Assert.False(ui.mPayNormal.rlPay1.activeSelf);
        Assert.Equal("0  元", ui.mPayNormal.labNormal.text);
    }

    [Fact]
    public void LogsCarryTheEggIdAndPageLogOnlyFor武器()
    {
        // The 宠物 ten-draw logs egg 8 source 3 and no PageLog. The 武器 single draw logs egg 9 source
        // 4 and a PageLog with the quoted page and button.
        var logs = Logs(Open(OpenEggFrom.宠物, 101, 4).OnSuperEgg);
        Assert.Contains("egg 8 source 3", logs);
        Assert.DoesNotContain("PageLog", logs);
        logs = Logs(Open(OpenEggFrom.武器, -1, -1).OnNormalEgg);
        Assert.Contains("egg 9 source 4", logs);
        Assert.Contains("PageLog False 十连抽界面 幸运探险按钮", logs);
    }

    [Fact]
    public void CursorComesBackToTheFirstRound()
    {
        var pool = OpenEggManager.Instance.GetOpenEggItem(OpenEggFrom.宠物, 101);
        var start = pool.cursor;
        // The pool has two rounds, so two steps wrap the cursor back through the modulo, whether
        // it starts at 0 or 1.
        OpenEggManager.Instance.AddCursor(OpenEggFrom.宠物, 101);
        OpenEggManager.Instance.AddCursor(OpenEggFrom.宠物, 101);
        Assert.Equal(start, pool.cursor);
    }

    [Fact]
    public void UseItemRefusesWhenShort()
    {
        var coins = Count(2);
        // Asking for one more coin than is held returns false and leaves the count as it was.
        Assert.False(ItemManager.instance.UseItem(ItemID.COIN, coins + 1));
        Assert.Equal(coins, Count(2));
    }
}
