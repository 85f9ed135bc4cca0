using UnityEngine;
using System.Collections;
using System.IO;
using UI;
using System.Collections.Generic;
using System;
using Cultivate;
using Module;

public class GlobalInit : MonoBehaviour {
    /// <summary>
    /// Number of data files copied for each race; file names carry it as a two-digit index from 00
    /// to 09.
    /// </summary>
    public const int streamingNumber = 10;
    /// <summary>
    /// Static so it outlives scene loads; once it is set, any later GlobalInit destroys its own
    /// object in Awake, so the startup work runs once.
    /// </summary>
    private static bool hasExcuted = false;

    public static GlobalInit Instance;
    public bool delete;
    public bool debug;
    public string cityScenename;
    public string raceScenename;
    public string[] citiesScenename;
    public const int version = 4;
    [HideInInspector]
    public int raceCount = 3;
    
    private bool isCopying = false;
    private int copyCount = 0;
    private int copyRight = 0;

    private void Awake()
    {
        if (hasExcuted) {
            Destroy(this.gameObject);
            return;
        }
        
        if (Instance == null) {
            Instance = this;
        }

        Application.targetFrameRate = 60;

        DontDestroyOnLoad(gameObject);

        RiseSdk.Instance.Init();

        XMLFurnitureDataReader.ReadData();

        TasksData.LoadFiles();
        
        Achievements.LoadFile();
        SideMissions.LoadFile();
        Upgrades.LoadFile();
        Characters.LoadFile();
        Chest.LoadFile();
        CharacterThemes.LoadFile();
        RewardsData.LoadDailyLandingAwards();
        RewardsData.LoadRewardTemplates();
        Helmets.Load();

        InAppManager.Init();

        UISpeakManager.Load();

        //store local data
        GameDataInfo.Instance.Init();
        NotificationsObserver.instance.InitNotificationData();

        //如果更新不把有使用角色清楚会回到主页发状态不对
        if (!GameDataInfo.Instance.ExchangePlayerPref) {
            ClearRaceData();
            ExchangePlayerPrefToGameDataInfo();
            GameDataInfo.Instance.ExchangePlayerPref = true;
        }

        // Takes the first trial character whose status is 1, marks it 2 and sets Game.IsTestChar;
        // if none is at 1, nothing changes.
        if (GameDataInfo.Instance.TryRoleStatus.Count > 0) {
            Characters.CharacterType type = Characters.CharacterType.none;
            foreach (var item in GameDataInfo.Instance.TryRoleStatus) {
                if (GameDataInfo.Instance.GetTryRoleStatus(item.Key) == 1) {
                    type = item.Key;
                    break;
                }
            }
            if (type != Characters.CharacterType.none) {
                Game.IsTestChar = true;
                GameDataInfo.Instance.SetTryRoleStatus(type, 2);
            }
        }

        City raceCity = Resources.Load<City>("City/Race");
        // raceCount is the number of sub-scenes in the Race city asset; it sets which race ids (1
        // to raceCount) are copied and the total the progress is measured against.
        raceCount = raceCity.subScenes.Length;
        
        isCopying = false;
        if (delete) {
            PlayerPrefsDict.DeleteKey("CopyStreamingToPersistent");
        }
        // A flag of 0, or no flag at all, means no complete copy exists yet, so the copy coroutine
        // starts.
        if (PlayerPrefsDict.GetInt("CopyStreamingToPersistent", 0) == 0) {
            StartCoroutine(MoveStreamingToPersistentDataPath());   
        }     
        
        hasExcuted = true;

        IvyCloud.Instance.Statistics(string.Empty, string.Empty, "app_game_startup");

        // Reports how many double-reward videos were watched, bucketed as 1–4, 5–9 and 10 or more
        // (a count of 7 goes to the 5_9 event), then resets the counter to 0.
        if (GameDataInfo.Instance.CheckSendWatchVideCount() && PlayerPrefs.GetInt("WatchDoubleNum") > 0)
        {
            if (PlayerPrefs.GetInt("WatchDoubleNum") <= 4 && PlayerPrefs.GetInt("WatchDoubleNum") >= 1)
            {
                RiseSdk.Instance.TrackEvent("watch_double_1_4_players", "default,default");
                IvyCloud.Instance.Statistics(string.Empty, string.Empty, "watch_double_1_4_players");
            }
            else if (PlayerPrefs.GetInt("WatchDoubleNum") <= 9)
            {
                RiseSdk.Instance.TrackEvent("watch_double_5_9_players", "default,default");
                IvyCloud.Instance.Statistics(string.Empty, string.Empty, "watch_double_5_9_players");
            }
            else
            {
                RiseSdk.Instance.TrackEvent("watch_double_10_players", "default,default");
                IvyCloud.Instance.Statistics(string.Empty, string.Empty, "watch_double_10_players");
            }
            PlayerPrefs.SetInt("WatchDoubleNum", 0);
        }
    }

    //清除角色数据，回到Race
    public void ClearRaceData()
    {
        // Clearing the flag makes the next copy check start a new copy.
        PlayerPrefsDict.DeleteKey("CopyStreamingToPersistent");

        //删除Persistent文件夹文件
        string raceDataPath = Application.persistentDataPath + "/Races";
        if (Directory.Exists(raceDataPath))
        {
            DirectoryInfo files = new DirectoryInfo(raceDataPath);
            FileInfo[] arr = files.GetFiles("*", SearchOption.AllDirectories);
            for (int i = 0; i < arr.Length; ++i)
            {
                string filePath = raceDataPath + "/" + arr[i].Name;
                File.Delete(filePath);
            }
        }
    }
      


    private void Start()
    {
        RiseSdkListener.OnResumeAdEvent -= onResumeAd;//不管调用多少次OnResumeAdEvent += onResumeAd；都只会添加一个监听对象
        RiseSdkListener.OnResumeAdEvent += onResumeAd;
    }

    /// <summary>
    /// Sends each resume-ad event to both analytics services under the same event name.
    /// </summary>
    private void onResumeAd() {
        RiseSdk.Instance.TrackEvent("interstitial_lockscreen", "default,default");
        IvyCloud.Instance.Statistics(string.Empty, string.Empty, "interstitial_lockscreen");
    }


    /// <summary>
    /// Moves each legacy PlayerPrefs value into GameDataInfo and deletes the old key, so a value is
    /// read only while its key still exists; the two date values go through DateTime.Parse, which
    /// throws on text it cannot parse.
    /// </summary>
    void ExchangePlayerPrefToGameDataInfo() {
        if (PlayerPrefs.HasKey("Option_Sound")) {
            GameDataInfo.Instance.OptionSound = (PlayerPrefs.GetInt("Option_Sound", 1) == 1);
            PlayerPrefs.DeleteKey("Option_Sound");
        }
        if (PlayerPrefs.HasKey("DayFreeVideoGetCoinAmount")) {
            GameDataInfo.Instance.DayFreeVideoGetCoinAmount = PlayerPrefs.GetInt("DayFreeVideoGetCoinAmount");
            PlayerPrefs.DeleteKey("DayFreeVideoGetCoinAmount");
        }
        if (PlayerPrefs.HasKey("lastShowSubscribedDate")) {
            GameDataInfo.Instance.gameOverFullAdDate = DateTime.Parse(PlayerPrefs.GetString("lastShowSubscribedDate"));
            PlayerPrefs.DeleteKey("lastShowSubscribedDate");
        }
        if(PlayerPrefs.HasKey("watchLockCharNum")) {
            GameDataInfo.Instance.WatchLockCharNum = PlayerPrefs.GetInt("watchLockCharNum");
            PlayerPrefs.DeleteKey("watchLockCharNum");
        }
        if (PlayerPrefs.HasKey("TodyNumClickFreeCoisn")) {
            GameDataInfo.Instance.TodyNumClickFreeCoins = PlayerPrefs.GetInt("TodyNumClickFreeCoisn");
            PlayerPrefs.DeleteKey("TodyNumClickFreeCoisn");
        }
        if (PlayerPrefs.HasKey("IsTodyBoxVideo")) {
            GameDataInfo.Instance.IsTodyBoxVideo = DateTime.Parse(PlayerPrefs.GetString("IsTodyBoxVideo"));
            PlayerPrefs.DeleteKey("IsTodyBoxVideo");
        }
    }

    private string GetStreamingAssetsPathForWWW()
    {
        // On Android, streaming assets sit inside the APK, so WWW reads them through a jar:file
        // URL pointing into its assets folder.
        return "jar:file:///" + Application.dataPath + "!/assets/";
    }

    /// <summary>
    /// Copies the files of one race id. Each file is fetched, parsed for its time and written under
    /// Races; a failed fetch is skipped but still counted, so the waiting loop is not held up by
    /// it.
    /// </summary>
    private IEnumerator MoveStreamingToPersistentDataPath(int id)
    {
        string path = GetStreamingAssetsPathForWWW();
        string persistentPath = Application.persistentDataPath + "/Races";
        if (!Directory.Exists(persistentPath))
            Directory.CreateDirectory(persistentPath);
        PClient.SingleRaceHandleData data = new PClient.SingleRaceHandleData();
        for (int i = 0; i < streamingNumber; ++i)
        {
            // For id 2 and i 3 this requests the file time203.
            string file = path + string.Format("{0}{1:00}", "time" + id, i);
            WWW www = new WWW(file);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                data.Parse(www.text);
                // The output name uses the parsed time padded to seven digits (time 1234 gives
                // time2_0001234); the fetched bytes are written unchanged.
                File.WriteAllBytes(persistentPath + string.Format("/{0}_{1:D7}", "time" + id, data.time), www.bytes);
                copyRight++;
            }
            copyCount++;
        }
    }

    public float CopyCountRate {
        // Progress from 0 to 1: with raceCount 3 the total is 30, so 15 attempted files give 0.5.
        get { return (float)copyCount / (Instance.raceCount * streamingNumber); }
    }

    public bool Copying {
        get { return isCopying;}
    }

    /// <summary>
    /// Starts one copy coroutine per race id, then checks each frame until every file has been
    /// attempted.
    /// </summary>
    public IEnumerator MoveStreamingToPersistentDataPath()
    {
        copyCount = copyRight = 0;
        isCopying = true;
        for (int i = 0; i < Instance.raceCount; ++i)
        {
            StartCoroutine(MoveStreamingToPersistentDataPath(i + 1));
        }

        while (this.copyCount < Instance.raceCount * streamingNumber)
        {
            yield return null;
        }

        isCopying = false;
        // Only a copy in which every file succeeded stores 1; otherwise 0 is stored and the next
        // launch copies again.
        PlayerPrefsDict.SetInt("CopyStreamingToPersistent", (copyRight == Instance.raceCount * streamingNumber ? 1 : 0));
    }
}
