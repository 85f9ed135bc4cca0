using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    // A package as Android ships it: recordings assets/time<race><nn>, for three races unless told.
    static string Package(string folder, string missing = null, string broken = null, int races = 3)
    {
        string path = Path.Combine(folder, "game.apk");
        using (var zip = ZipFile.Open(path, ZipArchiveMode.Create))
            for (int race = 1; race <= races; race++)
                for (int i = 0; i < 10; i++)
                {
                    string name = string.Format("time{0}{1:00}", race, i);
                    if (name == missing) continue;
                    using (var w = new StreamWriter(zip.CreateEntry("assets/" + name).Open()))
                        w.Write(name == broken ? "not a recording" : "{\"time\":" + (race * 1000 + i) + ",\"coutryCode\":\"US\",\"playerName\":\"P\",\"character\":1,\"themeId\":0}");
                }
        return path;
    }

    static string[] Races()
    {
        string dir = Path.Combine(Application.persistentDataPath, "Races");
        return Directory.Exists(dir) ? Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n).ToArray() : new string[0];
    }

    [Fact]
    public void StartLoadsDataCopiesRecordingsAndShowsTheMainScreen()
    {
        string folder = Launch.NewFolder();
        Launch.Start(Path.Combine(folder, "save"), Package(folder));
        Launch.Frames(15);

        Assert.Equal("FrontUI", UIScreenController.Instance.CurrentScreen);
        Assert.Equal(30, Races().Length);
        Assert.Contains("time2_0002005", Races());
        Assert.Equal(1, PlayerPrefsDict.GetInt("CopyStreamingToPersistent", 0));
        Assert.Equal(12, Characters.characterData.Count);
        Assert.Equal(3, GlobalInit.Instance.raceCount);
        Assert.Contains("app_game_startup", IvyCloud.Instance.Events);
        Assert.True(GameDataInfo.Instance.ExchangePlayerPref);
    }

    [Fact]
    public void ARaceCityOfFourCopiesFourRaces()
    {
        string city = Path.Combine(AppContext.BaseDirectory, "Resources", "City", "Race.json");
        string given = File.ReadAllText(city);
        File.WriteAllText(city, "{\"subScenes\":[\"race1\",\"race2\",\"race3\",\"race4\"]}");
        try
        {
            string folder = Launch.NewFolder();
            Launch.Start(Path.Combine(folder, "save"), Package(folder, races: 4));
            Launch.Frames(15);
            Assert.Equal(40, Races().Length);
            Assert.False(GlobalInit.Instance.Copying);
            Assert.Equal(1, PlayerPrefsDict.GetInt("CopyStreamingToPersistent", 0));
        }
        finally { File.WriteAllText(city, given); }
    }

    [Fact]
    public void LegacyKeysMoveIntoTheGameData()
    {
        string folder = Launch.NewFolder();
        Launch.Start(folder, null, () =>
        {
            PlayerPrefs.SetInt("Option_Sound", 0);
            PlayerPrefs.SetInt("watchLockCharNum", 2);
            PlayerPrefs.SetInt("TodyNumClickFreeCoisn", 4);
            PlayerPrefs.SetString("lastShowSubscribedDate", "2026-03-04");
        });

        Assert.Equal(2, GameDataInfo.Instance.WatchLockCharNum);
        Assert.False(GameDataInfo.Instance.OptionSound);
        Assert.Equal(4, GameDataInfo.Instance.TodyNumClickFreeCoins);
        Assert.Equal(new DateTime(2026, 3, 4), GameDataInfo.Instance.gameOverFullAdDate);
        foreach (var key in new[] { "Option_Sound", "watchLockCharNum", "TodyNumClickFreeCoisn", "lastShowSubscribedDate" })
            Assert.False(PlayerPrefs.HasKey(key), key);

        // A second start finds the data moved and keeps it.
        Launch.Start(folder);
        Assert.Equal(2, GameDataInfo.Instance.WatchLockCharNum);

        // An unreadable date ends the move there, as the engine ends a throwing Awake: logged, the key kept.
        TextWriter stderr = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        Launch.Start(null, null, () => PlayerPrefs.SetString("lastShowSubscribedDate", "yesterday"));
        Console.SetError(stderr);
        Assert.Contains("FormatException", log.ToString());
        Assert.Equal("FrontUI", UIScreenController.Instance.CurrentScreen);
        Assert.True(PlayerPrefs.HasKey("lastShowSubscribedDate"));
        Assert.False(GameDataInfo.Instance.ExchangePlayerPref);
    }

    [Fact]
    public void AMissingRecordingLeavesTheFlagAndIsRetriedAtTheNextStart()
    {
        string folder = Launch.NewFolder();
        string save = Path.Combine(folder, "save");
        Launch.Start(save, Package(folder, "time305"));
        Launch.Frames(15);
        Assert.Equal(29, Races().Length);
        Assert.Equal(0, PlayerPrefsDict.GetInt("CopyStreamingToPersistent", 0));

        File.Delete(Path.Combine(save, "Races", Races()[0]));
        Launch.Start(save, Application.dataPath);
        Launch.Frames(15);
        Assert.Equal(29, Races().Length);

        // A recording that isn't one ends its race's copy; the main screen shows all the same.
        Launch.Start(save, Package(Launch.NewFolder(), null, "time204"));
        Launch.Frames(15);
        Assert.Equal("FrontUI", UIScreenController.Instance.CurrentScreen);
        Assert.Equal(0, PlayerPrefsDict.GetInt("CopyStreamingToPersistent", 0));
        Launch.Start(save, Package(Launch.NewFolder()));
        Launch.Frames(15);
        Assert.Equal(30, Races().Length);
        Assert.Equal(1, PlayerPrefsDict.GetInt("CopyStreamingToPersistent", 0));
    }

    [Fact]
    public void ASecondStartSkipsTheCopy()
    {
        string folder = Launch.NewFolder();
        string save = Path.Combine(folder, "save");
        string package = Package(folder);
        Launch.Start(save, package);
        Launch.Frames(15);
        Directory.Delete(Path.Combine(save, "Races"), true);

        Launch.Start(save, package);
        Launch.Frames(15);
        Assert.Empty(Races());
    }

    [Fact]
    public void AnEarnedTrialBecomesTheTestCharacter()
    {
        string folder = Launch.NewFolder();
        Launch.Start(folder);
        GameDataInfo.Instance.SetTryRoleStatus(Characters.CharacterType.Sam, 1);
        GameDataInfo.Instance.Save();

        Launch.Start(folder);
        Assert.True(Game.IsTestChar);
        Assert.Equal(2, GameDataInfo.Instance.GetTryRoleStatus(Characters.CharacterType.Sam));

        Launch.Start(folder);
        Assert.False(Game.IsTestChar);
    }

    [Fact]
    public void ASecondGlobalInitDestroysItselfAndResumeIsCountedOnce()
    {
        Launch.Start();
        var first = GlobalInit.Instance;
        var second = new GameObject("GlobalInit").AddComponent<GlobalInit>();
        Launch.Frames(1);

        Assert.True(second == null);
        Assert.Same(first, GlobalInit.Instance);
        RiseSdk.Instance.OnResume();
        Assert.Single(IvyCloud.Instance.Events, "interstitial_lockscreen");
    }

    [Fact]
    public void WatchDoubleCountIsReportedOnceADayAndReset()
    {
        string folder = Launch.NewFolder();
        Launch.Start(folder, null, () => PlayerPrefs.SetInt("WatchDoubleNum", 7));
        Assert.Contains("watch_double_5_9_players", IvyCloud.Instance.Events);
        Assert.Equal(0, PlayerPrefs.GetInt("WatchDoubleNum"));

        Launch.Start(folder, null, () => PlayerPrefs.SetInt("WatchDoubleNum", 2));
        Assert.DoesNotContain(IvyCloud.Instance.Events, e => e.StartsWith("watch_double"));
    }
}
