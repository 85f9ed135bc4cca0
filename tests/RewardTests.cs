using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RewardTests
{
    static UIScreenController Ui => UIScreenController.Instance;
    static GameDataInfo D => GameDataInfo.Instance;
    static RiseSdk Sdk => RiseSdk.Instance;
    static GameObject root;
    const string RS = "RaceGameOverScreen/", R0 = RS + "Layout0/", R1 = RS + "Layout1/", Dbl = R0 + "DoubleButton", Coin0 = R0 + "CoinLabel",
        Sub = "SubscribePopup/", Free = "WatchFreeViewPopup/FreeViewButton", RR = "ReturnRewardPopup/";

    static string Label(string path) => Go(path).GetComponent<UILabel>().text;

    static GameObject Go(string path)
    {
        Transform t = root.transform;
        foreach (string n in path.Split('/')) t = t.Find(n);
        return t.gameObject;
    }

    static void Tap(string path) => Launch.Tap(Go(path));

    static bool On(string path) => Go(path).activeSelf;

    static void Top(string popup) => Assert.Equal(popup, Ui.TopPopup);

    static void Net(bool on) => Application.internetReachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

    static PClient.SingleRaceHandleData Row(int time) => new PClient.SingleRaceHandleData { time = time, playerName = "P" + time };

    // Sets the last race and shows its result; the coins it paid.
    static int Race(int rank)
    {
        var r = Record.Instance;
        r.ranking = rank;
        r.first = Row(61);
        r.middle = Row(62);
        r.last = Row(63);
        int coins = D.amountOfCoins;
        Ui.PushScreen("RaceGameOverScreen");
        return D.amountOfCoins - coins;
    }


    [Fact]
    public void RaceResultPaysFillsTheRowsAndDoubles()
    {
        root = Launch.Start();
        Assert.Equal(500, Race(1));
        Assert.Equal("500", Label(Coin0));
        Assert.Equal("61s", Label(R0 + "Cell1/timeLbl"));
        Assert.Equal("P62", Label(R0 + "Cell2/nameLbl"));
        Assert.Equal((true, false), (On(R0 + "Cell1/playerMark"), On(R0 + "Cell3/playerMark")));
        Assert.False(On(RS + "Layout1"));
        Assert.Equal(0.8f, Go(RS + "HomeButton").transform.localScale.x);
        Assert.True(Sdk.NativeAdShowing);
        Assert.Equal(1, TasksData.tasks[0].progress);
        Assert.Equal(1, SideMissions.Instance().sideMissionsArray[0].missions[0].progress);
        Assert.Equal(1, Sdk.InterstitialsShown);

        Sdk.RewardAdLoaded = false;
        Tap(Dbl);
        Top("Videoloading");
        Tap("Videoloading");
        Net(false);
        Tap(Dbl);
        Top("NoNetworkPopup");
        Tap("NoNetworkPopup/CloseButton");
        Net(true);
        Sdk.RewardAdLoaded = true;
        Tap(Dbl);
        Assert.Equal(new[] { 6 }, Sdk.ShownRewardAds);
        Top("FreeRewardPopup");
        Assert.False(On(Dbl));

        // No native ad: the other layout, full-size buttons.
        Sdk.NativeAdLoaded = false;
        Race(3);
        Assert.Equal(1f, Go(RS + "AgainButton").transform.localScale.x);
        Assert.Equal("100", Label(R1 + "CoinLabel"));
    }

    [Fact]
    public void RankAmountsAndTheDoublePaidOnce()
    {
        root = Launch.Start();
        for (int rank = 1; rank <= 3; rank++)
        {
            int amount = new[] { 500, 300, 100 }[rank - 1], coins = D.amountOfCoins;
            Assert.Equal(amount, Race(rank));
            Tap(Dbl);
            Tap(Dbl);
            Assert.Equal(coins + 2 * amount, D.amountOfCoins);
            Assert.Equal((2 * amount).ToString(), Label(Coin0));
        }
        Net(false);
        Race(1);
        Assert.False(On(R1 + "DoubleButton"));
    }

    [Fact]
    public void TheInterstitialRule()
    {
        root = Launch.Start();
        Race(3);
        Assert.Equal(0, Sdk.InterstitialsShown);
        Race(2);
        Assert.Equal(1, Sdk.InterstitialsShown);
        Race(1);
        Assert.Equal(1, Sdk.InterstitialsShown);
        Launch.Seconds(61);
        D.hasRemoveAds = true;
        Race(1);
        Assert.Equal(1, RaceGameOverScreen.instance.raceCellIndex);
        Assert.Equal(1, Sdk.InterstitialsShown);
        D.hasRemoveAds = false;
        Race(1);
        Assert.Equal(2, Sdk.InterstitialsShown);
    }

    [Fact]
    public void ReturnRewardsShowAndAreCollectedOrDoubled()
    {
        root = Launch.Start();
        Ui.PushPopup("ReturnRewardPopup");
        Launch.Frames(2);
        UIReward U(int i) => Go(RR + "Reward" + i).GetComponent<UIRewardHelp>().uiReward;
        var help = U(0);
        Assert.Equal("icon_coin", help.Icon.spriteName);
        Assert.Equal("X 300", help.Number.text);
        Assert.Equal(RewardsData.rewardTemplates[RewardType.Coins].color, help.Number.color);
        Assert.Equal((-105f, 5f), (help.Icon.transform.localPosition.x, help.Number.transform.localPosition.x));
        Assert.Equal("X 1", U(1).Number.text);

        Tap(RR + "CollectButton");
        Top(null);
        Assert.Equal((300, 1), (D.amountOfCoins, D.amountOfKeys));
        Ui.PushPopup("ReturnRewardPopup");
        Tap(RR + "DoubleButton");
        Top(null);
        Assert.Equal(new[] { 19 }, Sdk.ShownRewardAds);
        Assert.Equal((900, 3), (D.amountOfCoins, D.amountOfKeys));
    }

    [Fact]
    public void RewardsManagerGivesPairsAndEachType()
    {
        Launch.Start();
        var m = RewardsManager.Instance;
        RewardsData.LoadUpdateReward();
        RewardInfo one = new RewardInfo(), two = new RewardInfo();
        D.UpdateRewardIndex = 5;
        Assert.Equal(0, m.GetUpdateRewardInfo(ref one, ref two));
        Assert.Equal(RewardType.HeadSprint, one.reward.rewardType);
        Assert.Equal("icon_coin", two.template.icon);

        m.GetRewards(RewardsData.dailyLandingAwards.rewards, 2);
        m.GetReward(null);
        Assert.Equal((1200, 6), (D.amountOfCoins, D.amountOfKeys));
        foreach (PropType p in Enum.GetValues(typeof(PropType)))
            Assert.Equal(2, D.GetUpgradeAmount(p));
    }

    [Fact]
    public void DailyAwardDayBounds()
    {
        Launch.Start();
        var m = RewardsManager.Instance;
        Assert.Equal(200, m.GetDailyLandingAwardByID(1).reward.number);
        Assert.Equal("icon_goldbox", m.GetDailyLandingAwardByID(7).template.icon);
        foreach (int day in new[] { 0, 8 })
            Assert.Null(m.GetDailyLandingAwardByID(day).reward);
    }

    static GameObject Start(string folder, string config, bool net = true)
    {
        root = Launch.Start(folder, null, () => { Sdk.ExtraData = config; Net(net); });
        return Go("Version/child");
    }

    [Fact]
    public void VersionChecksThreeSecondsAfterStart()
    {
        string folder = Launch.NewFolder();
        foreach (var (config, net) in new[] { ("{\"version\":\"2.0\"}", false), ("", true), ("{}", true) })
        {
            Start(folder, config, net);
            Launch.Seconds(3.5f);
            Assert.Null(root.transform.Find("Version"));
            Assert.False(D.UpdateFromLastApp);
        }
        var prompt = Start(folder, "{\"version\":\"2.0\"}");
        Launch.Seconds(2.9f);
        Assert.False(prompt.activeSelf);
        Launch.Seconds(0.2f);
        Assert.True(prompt.activeSelf);
        Assert.True(D.UpdateFromLastApp);
    }

    [Fact]
    public void TheUpdateRewardIsGivenOnce()
    {
        string folder = Launch.NewFolder();
        foreach (string v in new[] { "2.0", "2.0", "1.0", "1.0" })
        {
            Start(folder, "{\"version\":\"" + v + "\"}");
            Launch.Seconds(3.5f);
        }
        Start(folder, "");
        Assert.Equal((500, 2), (D.amountOfCoins, D.amountOfKeys));
        Assert.Equal(1, D.UpdateRewardIndex);
        Assert.False(D.UpdateFromLastApp);
    }

    [Fact]
    public void SubscriptionButtonsFollowTheStateAndTheCheck()
    {
        root = Launch.Start(null, null, () => Sdk.ExtraData = "{\"subscription\":true}");
        D.hasSubscribed = true;
        Ui.PushPopup("SubscribePopup");
        Assert.True(On(Sub + "purchaseButton"));
        Launch.Screen<SubscriptionPopup>(root, "SubscribePopup").CheckSubscriptionActive();
        Assert.True(On(Sub + "buyButton"));
        Assert.False(On(Sub + "purchaseButton"));
    }

    [Fact]
    public void AnUnpaidSubscriptionGrantsNothing()
    {
        foreach (bool offer in new[] { false, true })
        {
            root = Launch.Start(null, null, () => Sdk.ExtraData = "{\"subscription\":" + (offer ? "true}" : "false}"));
            Ui.PushPopup("SubscribePopup");
            Tap(Sub + "buyButton");
            Assert.Equal(offer ? new[] { 13 } : new int[0], Sdk.PayRequests);
            Assert.False(D.hasSubscribed);
            Assert.True(On(Sub + "buyButton"));
        }
        Sdk.PayForTest = true;
        Tap(Sub + "buyButton");
        Assert.True(D.hasSubscribed);
    }

    [Fact]
    public void RateMarksOpensAndCloses()
    {
        root = Launch.Start();
        Ui.PushPopup("RatePopup");
        Tap("RatePopup/GoodButton");
        Assert.True(D.hasRated);
        Assert.Equal(1, Sdk.RateCount);
        Top(null);
    }

    [Fact]
    public void ASavedGameIsRestoredOrReplacedByANewOne()
    {
        Launch.Start();
        (D.amountOfCoins, D.amountOfKeys, D.level) = (1234, 5, 7);
        D.Save();
        byte[] save = File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "gamedata.json"));
        string folder = Launch.NewFolder(), file = Path.Combine(folder, "restore.dat");
        foreach (string button in new[] { "CommitButton", "NewGameButton" })
        {
            File.WriteAllBytes(file, save);
            root = Launch.Start(folder);
            Top("ReloadDataScreen");
            Assert.Equal(new[] { "1234", "5", "7" }, new[] { "coinsLbl", "keysLbl", "levelLbl" }.Select(l => Label("ReloadDataScreen/" + l)));
            Assert.True(PlayerPrefs.HasKey("ReloadDataScreen"));
            Ui.QueuePopup("RatePopup");
            Cultivate.DataBase.Instance.PlacedFurniture(1100, 110001);
            Tap("ReloadDataScreen/" + button);
            Top("RatePopup");
            Assert.False(File.Exists(file));
            Assert.False(PlayerPrefs.HasKey("ReloadDataScreen"));
            Launch.Start(folder);
            Assert.Equal(button == "CommitButton" ? 1234 : 0, D.amountOfCoins);
            Assert.Equal(button == "CommitButton", Cultivate.DataBase.Instance.HasFurnitureCatecogyPlaced(1100));
        }
    }

    [Fact]
    public void VideoLoadingClosesAfterThreeSecondsOrOnATapOnce()
    {
        root = Launch.Start();
        Ui.PushPopup("Videoloading");
        Launch.Seconds(2.9f);
        Top("Videoloading");
        Launch.Seconds(0.2f);
        Top(null);
        Assert.True(UISliderInController.Instance.notice.activeSelf);
        Launch.Seconds(2.5f);
        Ui.PushPopup("RatePopup");
        Ui.PushPopup("Videoloading");
        Tap("Videoloading");
        Top("RatePopup");
        Assert.True(UISliderInController.Instance.notice.activeSelf);
        Launch.Seconds(4);
        Top("RatePopup");
    }

    [Fact]
    public void FreeViewPlaysSlotZero()
    {
        root = Launch.Start();
        Ui.PushPopup("WatchFreeViewPopup");
        Tap(Free);
        Assert.Equal(new[] { 0 }, Sdk.ShownRewardAds);
        Sdk.RewardAdLoaded = false;
        Tap(Free);
        Top("Videoloading");
        Tap("Videoloading");
        Net(false);
        Tap(Free);
        Top("NoNetworkPopup");
    }

    [Fact]
    public void ACoolDownSurvivesARestart()
    {
        // Local time hours off UTC.
        Zone("America/New_York");
        try
        {
            string folder = Launch.NewFolder();
            Launch.Start(folder);
            WatchFreeViewSystem.Instance.SetFreeTime(1);
            Launch.Start(folder);
            var w = WatchFreeViewSystem.Instance;
            Assert.False(w.IsCoolingDownOver(1));
            Assert.StartsWith("02:5", w.GetCoolingDownTime(1));
            Assert.True(w.IsCoolingDownOver(0) && w.IsCoolingDownOver(2));
        }
        finally { Zone(null); }
    }

    static void Zone(string zone)
    {
        Environment.SetEnvironmentVariable("TZ", zone);
        TimeZoneInfo.ClearCachedData();
    }
}
