/*
 * Holds the player's saved values behind a dirty flag: most properties only mark changes, and
 * SaveIfDirty writes them, while a few setters and methods save at once. Init must run before use,
 * because the Instance getter reads no file. It loads the JSON over the defaults or, on a first
 * run, stamps the install day and writes a new file. TakeOver and Reset replace the file and swap
 * in a fresh instance, so references kept from before still see the old values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

// The saved game: every public field is written with JsonUtility to persistentDataPath/gamedata.json.
// Dates are kept as ticks.
public class GameDataInfo
{
    private static GameDataInfo _instance;
    public static GameDataInfo Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameDataInfo();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Not serialized; set by the property setters and the dictionary helpers, and cleared by Save.
    /// </summary>
    private bool dirty;

    /// <summary>
    /// Assigning these fields directly skips the dirty mark, so SaveIfDirty alone will not write
    /// the change.
    /// </summary>
    public int coins;
    public int keys;
    public int decorateLevel;
    /// <summary>
    /// New saves start on Ben.
    /// </summary>
    public int character = (int)Characters.CharacterType.Ben;
    public int theme;
    public int watchLockCharNum;
    /// <summary>
    /// UTC ticks when the next unlock video may start; 0 until the first one.
    /// </summary>
    public long watchLockCharWaitEnd;
    /// <summary>
    /// Day fields like this one hold DateTime.Today ticks, which are local midnight, so an equality
    /// check with Today tells whether it is the same day.
    /// </summary>
    public long watchCountDay;
    public long installDay;
    public bool optionSound = true;
    public int dayFreeVideoCoins;
    public int todayFreeCoinClicks;
    public long todayBoxVideo;
    public long gameOverAdDay;
    public long ignoreTrialRoleUntil;
    public bool exchangedPlayerPrefs;
    public bool updatedFromLastApp;
    public int updateRewardIndex;
    public bool subscribed;
    public bool rated;

    // Read and written by the main screen's popup rules.
    public int gameOverFullAds;
    public int mainScreenShows;
    public int gameOverScreenShows;
    public bool ignoreTrialPopup;
    public long dailyLandingDay;

    public bool tutorialCompleted;
    public bool removedAds;
    public int amountOfSliverChestsOpened;
    public int currentSideMissionSet;
    public Helmets.HelmType HelmetUnlockingType = Helmets.HelmType.normal;

    // 0 none, 1 earned, 2 in use.
    public Dictionary<Characters.CharacterType, int> TryRoleStatus = new Dictionary<Characters.CharacterType, int>();
    public Dictionary<Characters.CharacterType, int> collectedPrices = new Dictionary<Characters.CharacterType, int>();
    // One bit per unlocked theme id.
    public Dictionary<Characters.CharacterType, int> unlockedThemes = new Dictionary<Characters.CharacterType, int>();
    public Dictionary<Characters.CharacterType, int> lastThemes = new Dictionary<Characters.CharacterType, int>();
    public Dictionary<PropType, int> upgrades = new Dictionary<PropType, int>();
    // Task, achievement and side mission progress by task id.
    public Dictionary<int, int> taskProgress = new Dictionary<int, int>();

    private static string FilePath
    {
        get { return Path.Combine(Application.persistentDataPath, "gamedata.json"); }
    }

    public void Init()
    {
        if (File.Exists(FilePath))
        {
            // Fields missing from the file keep the defaults set above.
            JsonUtility.FromJsonOverwrite(File.ReadAllText(FilePath), this);
            return;
        }
        // A first run records today's local date as the install day.
        installDay = DateTime.Today.Ticks;
        // This build has no tutorial, so a first run starts with it done.
        tutorialCompleted = true;
        Save();
    }

    public void Save()
    {
        // Writes the whole object at once and clears dirty, unmarked changes included.
        File.WriteAllText(FilePath, JsonUtility.ToJson(this));
        dirty = false;
    }

    public void SaveIfDirty()
    {
        if (dirty)
        {
            Save();
        }
    }

    /// <summary>
    /// Parses another save's bytes into a separate object and reports its coins, keys and decorate
    /// level; the current instance and file are not changed.
    /// </summary>
    public void Load(byte[] bytes, out int coins, out int keys, out int level)
    {
        GameDataInfo data = JsonUtility.FromJson<GameDataInfo>(Encoding.UTF8.GetString(bytes));
        coins = data.coins;
        keys = data.keys;
        level = data.decorateLevel;
    }

    public void TakeOver(byte[] bytes)
    {
        // Overwrites the save file, then Reload builds a new instance from it.
        File.WriteAllBytes(FilePath, bytes);
        Reload();
    }

    public void Reset()
    {
        // File.Delete does not throw when the file is missing; the reload then runs first-run
        // setup with today as the install day.
        File.Delete(FilePath);
        Reload();
    }

    private static void Reload()
    {
        // Replaces the singleton; the old object is left as it was.
        _instance = new GameDataInfo();
        _instance.Init();
    }

    /// <summary>
    /// The setters below only mark dirty unless they call Save themselves.
    /// </summary>
    public int amountOfCoins { get { return coins; } set { coins = value; dirty = true; } }
    public int amountOfKeys { get { return keys; } set { keys = value; dirty = true; } }
    public int level { get { return decorateLevel; } set { decorateLevel = value; dirty = true; } }
    public int currentCharacter { get { return character; } set { character = value; dirty = true; } }
    public int currentThemeIndex { get { return theme; } set { theme = value; dirty = true; } }
    public int WatchLockCharNum { get { return watchLockCharNum; } set { watchLockCharNum = value; dirty = true; } }
    public bool OptionSound { get { return optionSound; } set { optionSound = value; dirty = true; } }
    public int DayFreeVideoGetCoinAmount { get { return dayFreeVideoCoins; } set { dayFreeVideoCoins = value; dirty = true; } }
    public int TodyNumClickFreeCoins { get { return todayFreeCoinClicks; } set { todayFreeCoinClicks = value; dirty = true; } }
    /// <summary>
    /// Date properties wrap tick fields; zero ticks read as DateTime.MinValue.
    /// </summary>
    public DateTime IsTodyBoxVideo { get { return new DateTime(todayBoxVideo); } set { todayBoxVideo = value.Ticks; dirty = true; } }
    public DateTime gameOverFullAdDate { get { return new DateTime(gameOverAdDay); } set { gameOverAdDay = value.Ticks; dirty = true; } }
    public DateTime ignoreTrialRoleNextTime { get { return new DateTime(ignoreTrialRoleUntil); } set { ignoreTrialRoleUntil = value.Ticks; dirty = true; } }
    /// <summary>
    /// Read-only here; Init sets it on a first run.
    /// </summary>
    public DateTime firstInstallDate { get { return new DateTime(installDay); } }
    public bool ExchangePlayerPref { get { return exchangedPlayerPrefs; } set { exchangedPlayerPrefs = value; dirty = true; } }
    // Saved at once: the update mark must reach the next start.
    public bool UpdateFromLastApp { get { return updatedFromLastApp; } set { updatedFromLastApp = value; Save(); } }
    public int UpdateRewardIndex { get { return updateRewardIndex; } set { updateRewardIndex = value; dirty = true; } }
    public bool hasSubscribed { get { return subscribed; } set { subscribed = value; dirty = true; } }
    public bool hasRated { get { return rated; } set { rated = value; dirty = true; } }
    public bool hasRemoveAds { get { return removedAds; } set { removedAds = value; dirty = true; } }
    public int gameOverFullAdCount { get { return gameOverFullAds; } set { gameOverFullAds = value; dirty = true; } }
    public int mainScreenShowCount { get { return mainScreenShows; } set { mainScreenShows = value; dirty = true; } }
    public int gameOverScreenShowCount { get { return gameOverScreenShows; } set { gameOverScreenShows = value; dirty = true; } }
    public bool ignoreTrailRolePopup { get { return ignoreTrialPopup; } set { ignoreTrialPopup = value; dirty = true; } }
    // The daily rewards popup comes once a day: offered at each start, shown today or not.
    public bool shouldShowDailyLandingPopup { get; set; } = true;
    /// <summary>
    /// True only while the stored day equals today: set to true today, it reads false tomorrow.
    /// Setting false stores 0, and either way the file is written at once.
    /// </summary>
    public bool hasShowDailyLandingPopup { get { return dailyLandingDay == DateTime.Today.Ticks; } set { dailyLandingDay = value ? DateTime.Today.Ticks : 0; Save(); } }

    public string videoTag { get { return "default"; } }
    public string nativeTag { get { return "native"; } }

    // A saved value by key, 0 when there is none.
    private static int Read<TKey>(Dictionary<TKey, int> values, TKey key)
    {
        // TryGetValue leaves value at 0 when the key is missing.
        int value;
        values.TryGetValue(key, out value);
        return value;
    }

    public bool IsCharacterTypeUnlock(Characters.CharacterType type)
    {
        // A price of 0 counts as unlocked even with nothing collected.
        return Read(collectedPrices, type) >= Characters.characterData[type].Price;
    }

    public void CollectCharacterPrice(Characters.CharacterType type, int price)
    {
        // Summed as a long and capped, so 2,147,483,000 plus 1,000 stays at int.MaxValue instead
        // of wrapping negative.
        collectedPrices[type] = (int)Math.Min((long)Read(collectedPrices, type) + price, int.MaxValue);
        dirty = true;
    }

    public bool IsThemeUnlockedForCharacter(Characters.CharacterType type, int themeId)
    {
        // Theme 0 is always unlocked; theme 3 tests bit value 8. C# takes the shift count mod 32,
        // so ids above 31 reuse lower bits.
        return themeId == 0 || (Read(unlockedThemes, type) & (1 << themeId)) != 0;
    }

    public void UnlockThemeForCharacter(Characters.CharacterType type, int themeId)
    {
        unlockedThemes[type] = Read(unlockedThemes, type) | (1 << themeId);
        dirty = true;
    }

    public int GetIndexForLastSelectedTheme(Characters.CharacterType type)
    {
        // 0 when nothing has been chosen.
        return Read(lastThemes, type);
    }

    public void SetLastSelectedTheme(Characters.CharacterType type, int themeId)
    {
        lastThemes[type] = themeId;
        dirty = true;
    }

    public int GetTryRoleStatus(Characters.CharacterType type)
    {
        return Read(TryRoleStatus, type);
    }

    public void SetTryRoleStatus(Characters.CharacterType type, int status)
    {
        TryRoleStatus[type] = status;
        // Saved at once, unlike most setters.
        Save();
    }

    // One more unlock video watched; the next one waits five minutes.
    public void StartWatchLockChar()
    {
        watchLockCharNum++;
        // UTC time, matched by StartWatchLockCharTime.
        watchLockCharWaitEnd = DateTime.UtcNow.AddMinutes(5).Ticks;
        Save();
    }

    public TimeSpan StartWatchLockCharTime
    {
        // The remaining wait, negative once it has passed and far negative before any video, since
        // the field starts at 0.
        get { return new DateTime(watchLockCharWaitEnd) - DateTime.UtcNow; }
    }

    // True on the first call of each day.
    public bool CheckSendWatchVideCount()
    {
        // Compares local midnight ticks, so the first call after midnight returns true and saves
        // the day.
        if (watchCountDay == DateTime.Today.Ticks)
        {
            return false;
        }
        watchCountDay = DateTime.Today.Ticks;
        Save();
        return true;
    }

    public void IncreaseUpgradeAmount(PropType type, int amount)
    {
        // Adds to the stored count, 0 if there is none, and marks dirty without saving.
        upgrades[type] = GetUpgradeAmount(type) + amount;
        dirty = true;
    }

    public int GetUpgradeAmount(PropType type)
    {
        return Read(upgrades, type);
    }
}
