/*
 * Exercises the main room screen, FrontUI, inside the launched game. It covers buying furniture
 * categories and pieces with coins and keys, completing a room and moving to the next, photo mode,
 * and the popups the screen offers when it is shown. Launch.Seconds and Launch.Frames advance time
 * so tweens and screen states finish, and most taps wait one second. The helpers read the screen's
 * outerState field by name, the main panels' y (0 in, 300 out) and the room camera. Launch.Start
 * on the same folder acts as a restart and checks what was saved.
 */
using System;
using System.IO;
using System.Linq;
using Cultivate;
using UnityEngine;
using Xunit;

public class DecorateTests
{
    static GameObject root;
    static GameDataInfo Data { get { return GameDataInfo.Instance; } }
    static UIScreenController Ui { get { return UIScreenController.Instance; } }

    /// <summary>
    /// Walks the slash-separated path one child name at a time from the current root.
    /// </summary>
    static Transform Find(string path)
    {
        Transform t = root.transform;
        foreach (string name in path.Split('/')) t = t.Find(name);
        return t;
    }

    static bool On(string path) { return Find("FrontUI/" + path).gameObject.activeInHierarchy; }
    static void Tap(string path, float seconds = 1) { Launch.Tap(Find("FrontUI/" + path).gameObject); Launch.Seconds(seconds); }
    static string Outer { get { return Launch.Field<object>(Find("FrontUI").GetComponent<UIDecorateScreen>(), "outerState").ToString(); } }
    static float Panels { get { return Find("FrontUI/uiTweenAnimator/MainPanels").localPosition.y; } }
    static Transform Camera { get { return ModelsManager.Instance.roomCamera; } }
    /// <summary>
    /// Names of the category buttons in order, joined with commas, such as
    /// Category_1100,Category_1200,Category_1300.
    /// </summary>
    static string Buttons { get { return string.Join(",", Find("FrontUI/uiLowerDecorate/categoryList").Cast<Transform>().Select(t => t.name)); } }

    /// <summary>
    /// prepare is handed to Launch.Start; the subscription test passes one that sets RiseSdk's
    /// extra data.
    /// </summary>
    static void Start(string folder = null, Action prepare = null)
    {
        root = Launch.Start(folder, null, prepare);
        Launch.Seconds(1);
    }

    static void Reopen()
    {
        Ui.PushScreen("FrontUI");
        Launch.Seconds(1);
    }

    static void CloseAll()
    {
        // Closes popups one at a time, waiting a second after each, until none is left.
        while (Ui.TopPopup != null) { Ui.ClosePopup(); Launch.Seconds(1); }
    }

    // Taps the category button and the unlock panel's buy button.
    static void Buy(int category)
    {
        Tap("uiLowerDecorate/categoryList/Category_" + category);
        // Waits two seconds after buying; the piece chooser is then shown.
        Tap("uiLowerDecorate/unlockPanel/buyButton", 2);
    }

    // Every category bought, each closed on its free piece.
    static void Furnish()
    {
        // Gives enough coins and keys for all three categories; each chooser is closed, which
        // keeps its free piece.
        Data.amountOfCoins = 1000;
        Data.amountOfKeys = 10;
        foreach (int category in new[] { 1100, 1200, 1300 })
        {
            Buy(category);
            Tap("uiLowerDecorate/furnitureHelper/close");
        }
        CloseAll();
    }

    [Fact]
    public void TheMainScreenEntersTheRoomTweensThePanelsInAndOutWhenCovered()
    {
        root = Launch.Start();
        Assert.Equal("FrontUI", Ui.CurrentScreen);
        // Just after launch the screen is Animating: a mask collider catches taps, and the shot,
        // mission and puzzle buttons are hidden.
        Assert.Equal("Animating", Outer);
        Assert.True(Find("FrontUI/mask").GetComponent<BoxCollider>().enabled);
        Assert.Equal("Category_1100,Category_1200,Category_1300", Buttons);
        Assert.Equal(3, ModelsManager.Instance.CurrentRoomModel.GetComponentsInChildren<FurnitureModel>().Length);
        Assert.False(On("ShotButton") || On("missionButton") || On("PuzzleButton"));

        // One second later the screen is Normal, the mask lets taps through and the panels are in
        // at 0.
        Launch.Seconds(1);
        Assert.Equal("Normal", Outer);
        Assert.False(Find("FrontUI/mask").GetComponent<BoxCollider>().enabled);
        Assert.Equal(0f, Panels);
        Assert.True(Camera.gameObject.activeSelf);
        Assert.True(On("play/GuildHint"));

        // A covering popup hides the room camera and the guide hint and moves the panels out to
        // 300; closing it restores all three.
        Ui.PushPopup("NoNetworkPopup");
        Launch.Seconds(1);
        Assert.False(Camera.gameObject.activeSelf || On("play/GuildHint"));
        Assert.Equal(300f, Panels);
        Ui.ClosePopup();
        Launch.Seconds(1);
        Assert.True(Camera.gameObject.activeSelf && On("play/GuildHint"));
        Assert.Equal(0f, Panels);
        Assert.Equal("Normal", Outer);
    }

    [Fact]
    public void FurnishingEveryCategoryWithCoinsAndKeysCompletesTheRoomAndIsKept()
    {
        string folder = Launch.NewFolder();
        Start(folder);
        Data.amountOfCoins = 1000;
        Data.amountOfKeys = 10;
        // Each category is bought and a chosen piece placed. Together they take 270 coins and 2
        // keys and raise the level to 3, shown as x3.
        foreach (var (category, piece) in new[] { (1100, 110002), (1200, 120003), (1300, 130002) })
        {
            Assert.Null(Ui.TopPopup);
            Buy(category);
            Assert.True(On("uiLowerDecorate/furnitureHelper"));
            Tap("uiLowerDecorate/furnitureHelper/Furniture_" + piece, 2);
            Assert.Equal(piece, DataBase.Instance.GetPlaced(category));
        }
        Assert.Equal(730, Data.amountOfCoins);
        Assert.Equal(8, Data.amountOfKeys);
        Assert.Equal(3, Data.level);
        Assert.Equal("x3", Find("FrontUI/multiple/label").GetComponent<UILabel>().text);
        Assert.Equal("BuildCompletedPopup", Ui.TopPopup);

        CloseAll();
        Assert.Equal("Normal", Outer);
        Assert.Equal(0f, Panels);
        Assert.True(On("uiLowerDecorate/door/doorOpen"));

        // Tapping a placed piece in the room opens its chooser; a piece bought before is free.
        Launch.Tap(ModelsManager.Instance.CurrentRoomModel.transform.Find("Category_1200").gameObject);
        Launch.Seconds(1);
        Assert.Equal(2f, Camera.localPosition.x);
        Tap("uiLowerDecorate/furnitureHelper/Furniture_120001");
        Tap("uiLowerDecorate/categoryList/Category_1200");
        Tap("uiLowerDecorate/furnitureHelper/Furniture_120003");
        Assert.Equal(8, Data.amountOfKeys);

        // After a restart the money, level, room, placed pieces and shot button are as they were
        // left, and no popup opens.
        Start(folder);
        Assert.Equal(new[] { 730, 8, 3 }, new[] { Data.amountOfCoins, Data.amountOfKeys, Data.level });
        Assert.Equal(10001, DataBase.Instance.CurrentRoomID);
        Assert.NotNull(ModelsManager.Instance.CurrentRoomModel.transform.Find("Category_1200").Find("Furniture_120003"));
        Assert.True(On("ShotButton"));
        Assert.Null(Ui.TopPopup);
    }

    [Fact]
    public void PhotosAreSavedAsImagesAndPhotoModeEndsWhenTheShareClosed()
    {
        Start();
        Furnish();
        Reopen();
        Vector3 camera = Camera.localPosition;
        // Vertical photos are 90 by 160 and horizontal ones 160 by 90, written as binary PPM,
        // whose header is P6 followed by width and height.
        foreach (var (mode, size) in new[] { ("Vertical", "90 160"), ("Horizontal", "160 90") })
        {
            Tap("ShotButton/" + mode);
            Assert.Equal("Shotting", Outer);
            Assert.Equal(300f, Panels);
            // Photo mode moves the camera and the panels out; closing the share popup returns both
            // and the Normal state.
            Assert.NotEqual(camera, Camera.localPosition);
            Tap("ShotButton/Shot" + mode);
            string photo = Path.Combine(Application.persistentDataPath, "RoomPhoto_10001.ppm");
            Assert.StartsWith("P6\n" + size + "\n", File.ReadAllText(photo));
            File.Delete(photo);
            Assert.Equal("BuildSharePopup", Ui.TopPopup);
            CloseAll();
            Assert.Equal("Normal", Outer);
            Assert.Equal(0f, Panels);
            Assert.Equal(camera, Camera.localPosition);
        }
    }

    [Fact]
    public void TheDoorOfACompletedRoomAndASideMissionLeadToTheNextRoom()
    {
        Start();
        // The door of an unfinished room does nothing, so the room is still 10001.
        Tap("uiLowerDecorate/door");
        Assert.Equal(10001, DataBase.Instance.CurrentRoomID);
        Furnish();
        Assert.False(On("missionButton"));
        // The panels leave before the room changes and come back in the next room.
        Launch.Tap(Find("FrontUI/uiLowerDecorate/door").gameObject);
        float highest = 0;
        // Samples the panels each frame for 30 frames: they reach 300 during the change and are
        // back at 0 by the end.
        for (int i = 0; i < 30; i++, Launch.Frames(1)) highest = Math.Max(highest, Panels);
        Assert.Equal(300f, highest);
        Assert.Equal(0f, Panels);
        Assert.Equal(20001, DataBase.Instance.CurrentRoomID);
        Assert.Equal("Room_20001", ModelsManager.Instance.CurrentRoomModel.name);
        Assert.Equal("Category_2100,Category_2200,Category_2300", Buttons);
        Assert.False(On("uiLowerDecorate/door/doorOpen") || On("ShotButton"));
        Assert.True(On("missionButton"));
        Assert.Equal("Normal", Outer);

        // ChangeRoom leads on from 20001 to room 30001, which has two categories.
        SideMissionLine.ChangeRoom();
        Launch.Seconds(1);
        Assert.Equal("Room_30001", ModelsManager.Instance.CurrentRoomModel.name);
        Assert.Equal("Category_3100,Category_3200", Buttons);
        Assert.Equal(0f, Panels);
    }

    [Fact]
    public void SubscribePopupAtTheSecondShowOfTheDayAndAtGameOvers5And10()
    {
        // The offer is switched on through RiseSdk's extra data. The launch showing gives no
        // popup; the first reopen, the second showing of the day, gives the subscribe popup.
        Start(null, () => RiseSdk.Instance.ExtraData = "{\"subscription\":true}");
        Assert.Null(Ui.TopPopup);
        Reopen();
        Assert.Equal("SubscribePopup", Ui.TopPopup);
        CloseAll();
        // By game-over count: 0 and 4 give nothing, 5 gives the popup, a repeated 5 gives nothing,
        // and 10 gives it again.
        foreach (var (count, popup) in new[] { (0, null), (4, null), (5, "SubscribePopup"), (5, null), (10, "SubscribePopup") })
        {
            Data.gameOverScreenShowCount = count;
            Reopen();
            Assert.Equal(popup, Ui.TopPopup);
            CloseAll();
        }
        // A new day resets the day's counts.
        Data.gameOverFullAdDate = DateTime.Today.AddDays(-1);
        // With yesterday's date the count of 5 is reset to 0, so nothing shows; a subscriber gets
        // nothing either.
        Data.gameOverScreenShowCount = 5;
        Reopen();
        Assert.Null(Ui.TopPopup);
        Assert.Equal(0, Data.gameOverScreenShowCount);
        Data.hasSubscribed = true;
        Data.gameOverScreenShowCount = 5;
        Reopen();
        Assert.Null(Ui.TopPopup);

        // A launch without the offer set shows nothing at 5.
        Start();
        Data.gameOverScreenShowCount = 5;
        Reopen();
        Assert.Null(Ui.TopPopup);

        // The day's counts are kept at a restart: one offer a day.
        string folder = Launch.NewFolder();
        // A save with the install two days back and the last game-over ad yesterday: the launch
        // shows daily rewards, then the first reopen shows the subscribe popup.
        File.WriteAllText(Path.Combine(folder, "gamedata.json"), "{\"tutorialCompleted\":true,\"installDay\":"
            + DateTime.Today.AddDays(-2).Ticks + ",\"gameOverAdDay\":" + DateTime.Today.AddDays(-1).Ticks + "}");
        Action offer = () => RiseSdk.Instance.ExtraData = "{\"subscription\":true}";
        Start(folder, offer);
        Assert.Equal("DailyRewardsPopup", Ui.TopPopup);
        CloseAll();
        Reopen();
        Assert.Equal("SubscribePopup", Ui.TopPopup);
        CloseAll();
        // After the restart the reopen shows nothing. mainScreenShowCount is 4, from two launches
        // and two reopens, so the day's showings were kept.
        Start(folder, offer);
        Reopen();
        Assert.Null(Ui.TopPopup);
        Assert.Equal(4, Data.mainScreenShowCount);
    }

    /// <summary>
    /// Sets the game-over count, shows the main screen and returns the character picked for the
    /// popup, or null when no popup opened.
    /// </summary>
    static string TrialAt(int count)
    {
        Data.gameOverScreenShowCount = count;
        Reopen();
        string popup = Ui.TopPopup;
        CloseAll();
        return popup == null ? null : Game.Instance.selectedCharacterType.ToString();
    }

    [Fact]
    public void TrialPopupAtGameOvers3And8UnlessIgnoredChosenOrOwned()
    {
        Start();
        // At game over 3 the offer is for Sam or Ada. An ignore whose next time is still ahead
        // skips 8; a past next time shows the offer and clears the flag.
        Assert.Null(TrialAt(2));
        Assert.Contains(TrialAt(3), new[] { "Sam", "Ada" });
        Data.ignoreTrailRolePopup = true;
        Data.ignoreTrialRoleNextTime = DateTime.UtcNow.AddHours(1);
        Assert.Null(TrialAt(8));
        Data.ignoreTrialRoleNextTime = DateTime.UtcNow.AddHours(-1);
        Assert.NotNull(TrialAt(8));
        Assert.False(Data.ignoreTrailRolePopup);

        // An earned trial of Ada blocks the offer; with Sam paid for, only Ada is offered, and
        // with both paid for, nothing is.
        Data.SetTryRoleStatus(Characters.CharacterType.Ada, 1);
        Assert.Null(TrialAt(3));
        Data.SetTryRoleStatus(Characters.CharacterType.Ada, 0);
        Data.CollectCharacterPrice(Characters.CharacterType.Sam, int.MaxValue);
        Assert.Equal("Ada", TrialAt(3));
        Data.CollectCharacterPrice(Characters.CharacterType.Ada, int.MaxValue);
        Assert.Null(TrialAt(8));
    }

    [Fact]
    public void DailyPopupOnceOnADayAfterTheInstall()
    {
        string folder = Launch.NewFolder();
        Start(folder);
        Reopen();
        Assert.Null(Ui.TopPopup);
        // No popup on the install day. With the install moved to yesterday and saved, the reopen
        // shows it once, and not again after a restart.
        Data.installDay = DateTime.Today.AddDays(-1).Ticks;
        Data.Save();
        Reopen();
        Assert.Equal("DailyRewardsPopup", Ui.TopPopup);
        CloseAll();
        Reopen();
        Assert.Null(Ui.TopPopup);
        Start(folder);
        Assert.Null(Ui.TopPopup);
    }

    [Fact]
    public void ARoomCompletesOnlyWithItsLastPiece()
    {
        Start();
        Data.amountOfCoins = 1000;
        Data.amountOfKeys = 10;
        foreach (int category in new[] { 1100, 1200, 1300 })
        {
            // Before each purchase the room is incomplete and the door closed; only the third
            // purchase completes it and opens the completion popup.
            Assert.False(DataBase.Instance.HasCurrentRoomCompleted() || On("uiLowerDecorate/door/doorOpen"));
            Assert.Null(Ui.TopPopup);
            Buy(category);
            Tap("uiLowerDecorate/furnitureHelper/close");
            // Category 1100 placed: the mission button and its guide; the free pick's close
            // brings the main panels back.
            Assert.True(category == 1300 || On("missionButton/GuildHint") && Panels == 0f);
        }
        Assert.True(DataBase.Instance.HasCurrentRoomCompleted());
        Assert.Equal("BuildCompletedPopup", Ui.TopPopup);
    }

    [Fact]
    public void TooLittleMoneyBuysNothing()
    {
        // With the starting money neither 1200 nor 1300 is bought, the unlock panel stays and the
        // level stays 0.
        Start();
        Buy(1200);
        Buy(1300);
        Assert.True(On("uiLowerDecorate/unlockPanel"));
        Assert.False(DataBase.Instance.HasFurnitureCatecogyPurchased(1200) || DataBase.Instance.HasFurnitureCatecogyPurchased(1300));
        Assert.Equal(0, Data.level);

        // 100 coins pay for category 1200 and leave 0, so piece 120002 is not placed and the
        // chooser stays open.
        Data.amountOfCoins = 100;
        Buy(1200);
        Tap("uiLowerDecorate/furnitureHelper/Furniture_120002");
        Assert.Equal(0, DataBase.Instance.GetPlaced(1200));
        Assert.True(On("uiLowerDecorate/furnitureHelper"));
        Assert.Equal(0, Data.amountOfCoins);
    }

    [Fact]
    public void TheStartGuideFinishesOnATapOfItsTarget()
    {
        string folder = Launch.NewFolder();
        Start(folder);
        Assert.True(On("play/GuildHint"));
        Assert.False(On("map"));
        // isAnimating is forced on so the test can show that tapping the guide's target clears it,
        // hides the hint and records the start guide as finished.
        UIDecorateSystem.Instance.isAnimating = true;
        Tap("play");
        Assert.False(On("play/GuildHint") || UIDecorateSystem.Instance.isAnimating);
        Assert.True(UIGuildNotify.Instance.IsFinished(UIGuildNotify.Type.Start, 0));

        // After a restart the map is shown, and play has no hint object at all.
        Start(folder);
        Assert.True(On("map"));
        Assert.Null(Find("FrontUI/play").Find("GuildHint"));
    }

    [Fact]
    public void AFinishedSideMissionSetShowsItsTipOnTheMainScreen()
    {
        var tip = Launch.Start().transform.Find("FrontUI/missionButton/tip_mission").gameObject;
        // The tip stays off after one RunRace report and shows after the second.
        TasksManager.Instance.PlayerDidSideMission(TaskTarget.RunRace, 1, -1);
        Assert.False(tip.activeSelf);
        TasksManager.Instance.PlayerDidSideMission(TaskTarget.RunRace, 1, -1);
        Assert.True(tip.activeSelf);
    }
}
