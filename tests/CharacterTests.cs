/*
 * Drives the character-select screen the way a player would. Launch.Start boots the game, from a
 * given save folder when one is passed, then the screen is pushed and taps on named children
 * change the page. Each test then checks the GameDataInfo wallet and unlock state, the labels and
 * active objects under the select button, which Model_ objects exist, and what the RiseSdk and
 * IvyCloud singletons recorded. A second Launch.Start on the same folder acts as a restart, so
 * assertions after it check what was saved. The helpers read the singletons afresh on each use, so
 * they follow whatever a restart creates.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using T = Characters.CharacterType;

public class CharacterTests
{
    GameObject root;
    static UIScreenController UI => UIScreenController.Instance;
    static GameDataInfo D => GameDataInfo.Instance;
    static T Shown => CharacterScreenManager.Instance.CurrentShowCharacterType;
    Transform Scr => root.transform.Find("CharacterScreen");
    CharacterSelectButton Btn => Scr.GetComponentInChildren<CharacterSelectButton>();

    /// <summary>
    /// Keeps the new root so Scr and the tap helpers search the fresh hierarchy, then opens the
    /// screen.
    /// </summary>
    void Start(string folder = null) { root = Launch.Start(folder); Open(); }
    /// <summary>
    /// Pushes the screen and advances two frames before anything reads it; used alone, it reshows
    /// the screen without a restart.
    /// </summary>
    void Open() { UI.PushScreen("CharacterScreen"); Launch.Frames(2); }
    void Tap(string name) => Launch.Tap(Scr.Find(name).gameObject);
    /// <summary>
    /// With no name it taps the select button itself, which buys, selects or starts a video
    /// depending on the page; a name taps that child, such as tryButton or playButton.
    /// </summary>
    void TapBtn(string name = null) => Launch.Tap(name == null ? Btn.gameObject : Btn.transform.Find(name).gameObject);
    /// <summary>
    /// Steps right until t is shown; the arrows cycle through all of characterOrder, so any
    /// character in it is reached within one lap.
    /// </summary>
    void To(T t) { while (Shown != t) Tap("rightArrow"); }
    bool On(string name) => Btn.transform.Find(name).gameObject.activeSelf;
    /// <summary>
    /// Searches inactive children too, so hidden widgets such as buyUnitSpr can be read; First
    /// throws when no child has the name.
    /// </summary>
    U W<U>(string name) where U : Component => Btn.GetComponentsInChildren<U>(true).First(l => l.name == name);
    string Lbl(string name) => W<UILabel>(name).text;
    /// <summary>
    /// Models are named Model_ plus character and skin index, so Model("Ben_1") looks for
    /// Model_Ben_1.
    /// </summary>
    static bool Model(string name) => GameObject.Find("Model_" + name) != null;
    static int Count(string e) => IvyCloud.Instance.Events.Count(x => x == e);

    [Fact]
    public void ScreenShowsTheCharacterPagesAndShowsSkinsAndClearsOnHide()
    {
        Start();
        Assert.True(Model("Ben_0"));
        Assert.Equal("Selected", Lbl("selectLbl"));
        var cells = Scr.GetComponentInChildren<AttributeCellsHelp>();
        Assert.Equal("Ben", cells.nameLbl.text);
        Assert.False(cells.mask.activeSelf);

        // Mia is not owned, so her attribute cells are covered by the mask, and Ben's model is
        // replaced by hers.
        Tap("rightArrow");
        Assert.Equal(T.Mia, Shown);
        Assert.True(Model("Mia_0") && !Model("Ben_0"));
        Assert.True(cells.mask.activeSelf);

        Tap("leftArrow");
        // Skin 1 of Ben shows its model and the buy button with a price of 2000 in place of the
        // select label.
        Tap("skin1");
        Assert.True(Model("Ben_1"));
        Assert.True(On("buyGo"));
        Assert.Equal("2000", Lbl("buyAmountLbl"));

        // Leaving for FrontUI removes the shown model and clears both callbacks on the manager.
        UI.PushScreen("FrontUI");
        Assert.False(Model("Ben_1"));
        Assert.Null(CharacterScreenManager.Instance.onThemeButtonClick);
        Assert.Null(CharacterScreenManager.Instance.onUnlockCharacter);
    }

    [Fact]
    public void BuyingUnlocksCelebratesAndSelectingIsSavedOverARestart()
    {
        string folder = Launch.NewFolder();
        Start(folder);
        // 9000 coins are too few for Eve at 15000 but enough for Lena, who leaves 1000, so she
        // costs 8000.
        D.amountOfCoins = 9000;
        To(T.Eve);
        Assert.Equal("15000", Lbl("buyAmountLbl"));
        To(T.Lena);
        Assert.Equal("coin", W<UISprite>("buyUnitSpr").spriteName);
        TapBtn();

        Assert.Equal(1000, D.amountOfCoins);
        Assert.True(D.IsCharacterTypeUnlock(T.Lena));
        Assert.Equal("CelebrationPopup", UI.TopPopup);
        Assert.Equal(1, TasksData.tasks.First(t => t.target == TaskTarget.HaveCharacters).progress);

        // Restart from the same folder: the coins and the bought character, now in use, were
        // saved.
        Start(folder);
        Assert.Equal(1000, D.amountOfCoins);
        Assert.Equal((int)T.Lena, D.currentCharacter);
        To(T.Ben);
        Assert.Equal("Select", Lbl("selectLbl"));
        TapBtn();
        Assert.Equal("Selected", Lbl("selectLbl"));

        // Launch.Start alone, without the screen, shows that selecting Ben was saved as well.
        Launch.Start(folder);
        Assert.Equal((int)T.Ben, D.currentCharacter);
        Assert.True(D.IsCharacterTypeUnlock(T.Lena));
    }

    [Fact]
    public void TrialVideoEarnsTheTrialPlaySwitchesAndReturningPutsBackTheCharacter()
    {
        string folder = Launch.NewFolder();
        Start(folder);
        To(T.Sam);
        Assert.True(On("tryButton") && !On("playButton"));
        TapBtn("tryButton");
        Assert.Equal(20, RiseSdk.Instance.ShownRewardAds.Last());
        // After the reward video of placement 20 the trial status is 1 and the play button
        // replaces the try button; playing raises it to 2.
        Assert.Equal(1, D.GetTryRoleStatus(T.Sam));
        Assert.True(!On("tryButton") && On("playButton"));

        // Playing leaves for FrontUI with Sam in use; reopening the screen puts Ben back in use.
        TapBtn("playButton");
        Assert.Equal("FrontUI", UI.CurrentScreen);
        Assert.Equal((int)T.Sam, D.currentCharacter);
        Assert.Equal(2, D.GetTryRoleStatus(T.Sam));
        Open();
        Assert.Equal((int)T.Ben, D.currentCharacter);
        Assert.True(Model("Ben_0"));

        // A trial earned and not played is in use after a restart; the screen then keeps Ben.
        To(T.Ada);
        TapBtn("tryButton");
        // Launch.Start rather than Start, so IsTestChar is read before the screen opens and clears
        // it.
        root = Launch.Start(folder);
        Assert.True(Game.IsTestChar);
        Open();
        Assert.Equal((int)T.Ben, D.currentCharacter);
        Assert.False(Game.IsTestChar);
    }

    [Fact]
    public void WithoutNetworkOrVideoNothingIsEarned()
    {
        Start();
        // Without network, both the trial and Mia's watch-to-unlock button only open
        // NoNetworkPopup.
        Application.internetReachability = NetworkReachability.NotReachable;
        To(T.Sam);
        TapBtn("tryButton");
        Assert.Equal("NoNetworkPopup", UI.TopPopup);
        UI.ClosePopup();
        To(T.Mia);
        TapBtn();
        Assert.Equal("NoNetworkPopup", UI.TopPopup);
        UI.ClosePopup();

        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // With network but no loaded video, Mia's button opens Videoloading and the trial shows
        // the slider notice; no ad is shown and neither count moves.
        RiseSdk.Instance.RewardAdLoaded = false;
        TapBtn();
        Assert.Equal("Videoloading", UI.TopPopup);
        UI.ClosePopup();
        To(T.Sam);
        TapBtn("tryButton");
        Assert.True(UISliderInController.Instance.notice.activeSelf);
        Assert.Empty(RiseSdk.Instance.ShownRewardAds);
        Assert.Equal(0, D.GetTryRoleStatus(T.Sam) + D.WatchLockCharNum);
    }

    [Fact]
    public void TrialPopupOffersTriesBuysIgnoresAndFollowsFocus()
    {
        // The popup shows Game.Instance.selectedCharacterType, so it is set before the push.
        root = Launch.Start();
        var pop = root.transform.Find("TryRolePopup");
        Game.Instance.selectedCharacterType = T.Ada;
        UI.PushPopup("TryRolePopup");
        Assert.True(Model("Ada_0"));
        Assert.Equal("30", pop.GetComponentsInChildren<UILabel>(true).First(l => l.name == "priceLbl").text);
        Assert.Equal("key", pop.GetComponentsInChildren<UISprite>(true).First(l => l.name == "buyIcon").spriteName);

        // One video of placement 11 takes the trial straight to status 2 and puts Ada in use.
        Launch.Tap(pop.Find("tryGo").gameObject);
        Assert.Equal(11, RiseSdk.Instance.ShownRewardAds.Last());
        Assert.Equal(2, D.GetTryRoleStatus(T.Ada));
        Assert.Equal((int)T.Ada, D.currentCharacter);
        Assert.True(pop.Find("playGo").gameObject.activeSelf && !pop.Find("tryGo").gameObject.activeSelf);

        var toggle = pop.GetComponentsInChildren<UIToggle>(true)[0];
        // Ticking ignore sets the flag and a next time about 24 hours ahead; unticking clears the
        // flag.
        toggle.value = true;
        Assert.True(D.ignoreTrailRolePopup);
        Assert.InRange((D.ignoreTrialRoleNextTime - DateTime.UtcNow).TotalHours, 23.9, 24);
        toggle.value = false;
        Assert.False(D.ignoreTrailRolePopup);

        // A popup on top hides the model, and closing it shows the model again.
        UI.PushPopup("NoNetworkPopup");
        Assert.False(Model("Ada_0"));
        UI.ClosePopup();
        Assert.True(Model("Ada_0"));

        // Ada costs 30 keys, so 30 keys buy her and leave 0.
        D.amountOfKeys = 30;
        Launch.Tap(pop.Find("buyGo").gameObject);
        Assert.True(D.IsCharacterTypeUnlock(T.Ada));
        Assert.Equal(0, D.amountOfKeys);
        UI.ClosePopup();
        Launch.Tap(pop.Find("playGo").gameObject);
        Assert.Null(UI.TopPopup);
        Assert.False(Model("Ada_0"));
    }

    [Fact]
    public void TooFewCoinsChangeNothingAndASkinIsBoughtWithKeys()
    {
        Start();
        // One coin short of Eve's 15000: nothing is paid or unlocked, no popup opens and the buy
        // button stays.
        D.amountOfCoins = 14999;
        D.amountOfKeys = 55;
        To(T.Eve);
        TapBtn();
        Assert.Equal(14999, D.amountOfCoins);
        Assert.False(D.IsCharacterTypeUnlock(T.Eve));
        Assert.Null(UI.TopPopup);
        Assert.True(On("buyGo"));

        To(T.Ada);
        // Skin 1 of the unowned Ada shows as locked at 20, and tapping it takes no keys.
        Tap("skin1");
        Assert.True(On("lockedThemeGo"));
        Assert.Equal("20", Lbl("lockedAmountLbl"));
        TapBtn();
        Assert.Equal(55, D.amountOfKeys);

        // Ada is bought with keys, logged as use_gems_buy_role08, leaving 55 − 30 = 25; skin 1
        // then costs 20, leaving 5.
        Tap("skin0");
        TapBtn();
        Assert.Equal(1, Count("use_gems_buy_role08"));
        UI.ClosePopup();
        Tap("skin1");
        Assert.Equal("key", W<UISprite>("buyUnitSpr").spriteName);
        TapBtn();
        Assert.Equal(5, D.amountOfKeys);
        Assert.True(D.IsThemeUnlockedForCharacter(T.Ada, 1));
        // The bought skin is put in use and is still shown after leaving the page and coming back.
        Assert.Equal(1, D.currentThemeIndex);
        Assert.Equal("Selected", Lbl("selectLbl"));
        Tap("rightArrow");
        Tap("leftArrow");
        Assert.True(Model("Ada_1"));
    }

    [Fact]
    public void ARoomLockedCharacterNamesItsRoomAndCannotBeBought()
    {
        Start();
        D.amountOfCoins = 99999;
        To(T.Ruby);
        // Ruby is locked by a room: the label names the room, and the button neither charges nor
        // unlocks, even with 99999 coins.
        Assert.True(On("lockedGo") && !On("buyGo"));
        Assert.Equal("Complete Kitchen to unlock Ruby", Lbl("lockedDescripeLbl"));
        TapBtn();
        Assert.Equal(99999, D.amountOfCoins);
        Assert.False(D.IsCharacterTypeUnlock(T.Ruby));
    }

    [Fact]
    public void ArrowsWrapAtBothEnds()
    {
        Start();
        Tap("leftArrow");
        Assert.Equal(T.Nina, Shown);
        Assert.True(Model("Nina_0"));
        Tap("rightArrow");
        Assert.Equal(T.Ben, Shown);
        // Twelve left taps from Ben end on Ben. Reversed, the pages seen run from Ben to Nina and
        // must equal characterOrder, so it holds twelve characters in arrow order.
        var seen = Enumerable.Range(0, 12).Select(i => { Tap("leftArrow"); return Shown; }).Reverse();
        Assert.Equal(Characters.characterOrder, seen);
    }

    [Fact]
    public void ACompletedRoomUnlocksTheNextRoomsCharacterOnceOverTwoShowings()
    {
        root = Launch.Start();
        // Places the first piece of each category of room 10001 directly through the database,
        // without the UI.
        foreach (var c in Cultivate.Blackboard.Instance.GetRoom(10001).categories)
            Cultivate.DataBase.Instance.PlacedFurniture(c.id, c.furnitures[0].id);
        // Opening twice: only the first showing celebrates, and Leo's unlock is counted once in
        // the event, once in the achievement, and leaves no pending rewards.
        for (int i = 0; i < 2; i++)
        {
            Open();
            Launch.Frames(2);
            Assert.Equal(i == 0 ? "CelebrationPopup" : null, UI.TopPopup);
            UI.PushScreen("FrontUI");
        }
        Assert.True(D.IsCharacterTypeUnlock(T.Leo));
        Assert.False(D.IsCharacterTypeUnlock(T.Ruby));
        Assert.Equal(1, Count("roles03_unlock"));
        Assert.Equal(1, Achievements.achievements.First(t => t.target == TaskTarget.HaveCharacters).progress);
        Assert.Equal(0, CelebrationRewardManager.rewardsToUnlockCount);
    }

    [Fact]
    public void TheThirdUnlockVideoUnlocksTheAdCharacter()
    {
        Start();
        To(T.Mia);
        // Each pass reads the remaining count, 3, 2 and then 1, and taps for a video; the first
        // two passes also wait out the timer.
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal((3 - i) + " times", Lbl("watchNumLabel"));
            // The third one watched on a skin's view: the character is put in use with skin 0.
            if (i == 2) Tap("skin1");
            TapBtn();
            if (i == 2) break;
            Assert.False(D.IsCharacterTypeUnlock(T.Mia));
            // After one frame the wait shows 00:04:59. A tap during it adds nothing: five taps
            // give three videos of placement 12 and a count of just i + 1.
            Launch.Frames(1);
            Assert.Equal("00:04:59", Lbl("watchTime"));
            TapBtn();
            Assert.Equal(i + 1, D.WatchLockCharNum);
            // Ends the wait now, so the next pass can watch again.
            D.watchLockCharWaitEnd = DateTime.UtcNow.Ticks;
            Launch.Frames(1);
        }
        Assert.True(D.IsCharacterTypeUnlock(T.Mia));
        Assert.Equal(new[] { (int)T.Mia, 0 }, new[] { D.currentCharacter, D.currentThemeIndex });
        Assert.False(D.IsThemeUnlockedForCharacter(T.Mia, 1));
        Assert.Equal("CelebrationPopup", UI.TopPopup);
        Assert.Equal(new[] { 12, 12, 12 }, RiseSdk.Instance.ShownRewardAds);
    }
}
