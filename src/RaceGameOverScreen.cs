/*
 * Presents race results in one of two layouts picked in OnEnable: raceCellIndex is 0 for the
 * layout shown beside a native ad and 1 otherwise, and it indexes every per-layout array. Show
 * fills three rows from Record, credits coins by rank and may show an interstitial. The double
 * button requests rewarded video id 6; OnFreeView, subscribed while enabled, credits the payout
 * again and hides the button.
 */
using System.Collections;
using UnityEngine;

public class RaceGameOverScreen : UIBaseScreen
{
    /// <summary>
    /// Each serialized array holds one entry per layout and is read at raceCellIndex.
    /// </summary>
    [SerializeField]
    UILabel[] coinLbl;
    [SerializeField]
    BoxCollider[] doubleCollider;
    [SerializeField]
    TweenScale[] doubleTs;

    [SerializeField]
    RaceGameOverCell[] one;
    [SerializeField]
    RaceGameOverCell[] two;
    [SerializeField]
    RaceGameOverCell[] three;

    [HideInInspector]
    public int raceCellIndex;

    /// <summary>
    /// When true, OnEnable forces layout 0 even if no native ad was shown.
    /// </summary>
    public bool keepHaveNativeUI;
    public static RaceGameOverScreen instance;

    [SerializeField]
    GameObject[] bottomButtons;
    [SerializeField]
    UIAnchor bottomAnchor;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    
    public override void Hide()
    {
        UIModelController.Instance.ClearModels();
        base.Hide();
    }

    public override void Show()
    {
        PlayerPrefsDict.SetInt("IsNewPlayRace", 1);
        SetDoubleView(true);

        base.Show();

        //统计
        IvyCloud.Instance.Statistics(string.Empty, string.Empty, "game_mode_race", 0, null);

        int rank = Record.Instance.ranking;

        PClient.SingleRaceHandleData r = Record.Instance.first;
        // The last argument is true only for the row whose position equals the player's rank.
        one[raceCellIndex].Set(r.time, r.coutryCode, r.playerName, r.character, r.themeId, rank == 1);
        r = Record.Instance.middle;
        two[raceCellIndex].Set(r.time, r.coutryCode, r.playerName, r.character, r.themeId, rank == 2);
        r = Record.Instance.last;
        three[raceCellIndex].Set(r.time, r.coutryCode, r.playerName, r.character, r.themeId, rank == 3);

        // Rank 1 gives (5-0)*100 = 500, rank 2 gives 300 and rank 3 gives 100, credited at once
        // before any doubling.
        int earnCoins = ((5 - ((Record.Instance.ranking - 1) * 2)) * 100);
        coinLbl[raceCellIndex].text = earnCoins.ToString();
        GameDataInfo.Instance.amountOfCoins += earnCoins;

        if (rank == 1)
        {
            TasksManager.Instance.PlayerDidThis(TaskTarget.WinRace, 1, -1);
        }

        // No interstitial for third place, for ad-free players, or when AdStrategy.Check refuses.
        if (rank != 3 && !GameDataInfo.Instance.hasRemoveAds && AdStrategy.Instance.Check())
        {
            RiseSdk.Instance.TrackEvent("interstitial_race", "default,default");

            //统计
            IvyCloud.Instance.Statistics(string.Empty, string.Empty, "interstitial_race", 0, null);

            AdStrategy.Instance.ShowPasslevelAd();
        }

        TasksManager.Instance.PlayerDidSideMission(TaskTarget.RunRace, 1, -1);
        Record.Instance.raceRunNum++;
        Record.Instance.raceRunCount++;
    }

    void OnEnable()
    {
        // Removing first keeps one subscription across repeated enables.
        RiseSdkListener.OnAdEvent -= OnFreeView;
        RiseSdkListener.OnAdEvent += OnFreeView;

        // Ad-free or offline selects layout 1; otherwise layout 0 is used only when a native ad is
        // loaded, and that ad is shown immediately.
        if (GameDataInfo.Instance.hasRemoveAds || !UIScreenController.Instance.CheckNetwork())
        {
            raceCellIndex = 1;
        }
        else if (RiseSdk.Instance.HasNativeAd(GameDataInfo.Instance.nativeTag))
        {
            raceCellIndex = 0;
            AdStrategy.Instance.ShowNativeAd(true);
        }
        else
        {
            raceCellIndex = 1;
        }

        if (keepHaveNativeUI)
        {
            raceCellIndex = 0;
        }

        // Each first-place cell's parent is toggled as its layout's root, so only the chosen
        // layout stays active.
        for (int i = 0; i < one.Length; i++)
        {
            if (i == raceCellIndex)
            {
                one[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                one[i].transform.parent.gameObject.SetActive(false);
            }
        }

        if (bottomButtons.Length > 0)
        {
            // Native layout puts the bottom buttons at 80% scale with no anchor offset; plain
            // layout keeps full scale and lifts them 20 pixels.
            if (raceCellIndex == 0)
            {
                for (int i = 0; i < bottomButtons.Length; i++)
                {
                    bottomButtons[i].transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
                bottomAnchor.pixelOffset = new Vector2(0, 0);
            }
            else
            {
                for (int i = 0; i < bottomButtons.Length; i++)
                {
                    bottomButtons[i].transform.localScale = new Vector3(1, 1, 1);
                }
                bottomAnchor.pixelOffset = new Vector2(0, 20);
            }
        }
    }

    void OnDisable()
    {
        RiseSdkListener.OnAdEvent -= OnFreeView;

        // Only layout 0 is paired with a native ad, so only it closes one.
        if (raceCellIndex == 0)
        {
            AdStrategy.Instance.CloseNativeAd();
        }
    }

    public override void GainFocus()
    {
        base.GainFocus();

        // LooseFocus closed the native ad; when focus returns, layout 0 reopens it after the delay
        // below.
        if (raceCellIndex == 0)
        {
            StartCoroutine(WaitPopCloseToShowNative());
        }
    }

    IEnumerator WaitPopCloseToShowNative()
    {
        // Sums scaled frame time until at least 0.4 s have passed.
        float time = 0;
        while (time < 0.4)
        {
            time += Time.deltaTime;
            yield return null;
        }
        AdStrategy.Instance.ShowNativeAd(true);
    }

    public override void LooseFocus()
    {
        base.LooseFocus();

        AdStrategy.Instance.CloseNativeAd();
    }

    void OnFreeView(RiseSdk.AdEventType evnetType, int id, string tag, int type)
    {
        // Id 6 matches the one OnDoubleClick passes to ShowRewardAd; other reward events are
        // ignored.
        if (evnetType == RiseSdk.AdEventType.FREE_REWARD && id == 6)
        {
            RiseSdk.Instance.TrackEvent("video_double_race", "default,default");

            //统计
            IvyCloud.Instance.Statistics(string.Empty, string.Empty, "video_double_race", 0, null);

            // Show already credited the payout, so granting it again doubles it: rank 2 shows 600
            // and grants 300 more.
            int earnCoins = ((5 - ((Record.Instance.ranking - 1) * 2)) * 100);
            coinLbl[raceCellIndex].text = (2 * earnCoins).ToString();

            if (earnCoins > 0)
            {
                FreeRewardManager.Instance.SetFreeRewardType(RewardType.Coins, earnCoins, false, false, null, null);
            }

            SetDoubleView(false);
        }
    }

    public void OnDoubleClick()
    {
        //统计
        IvyCloud.Instance.Statistics(string.Empty, string.Empty, "click_video_all_success", 0, null);
        RiseSdk.Instance.TrackEvent("click_video_all_success", "default,default");

        RiseSdk.Instance.TrackEvent("click_video_double_race", "default,default");

        //统计
        IvyCloud.Instance.Statistics(string.Empty, string.Empty, "click_video_double_race", 0, null);

        // Offline opens NoNetworkPopup; online without a loaded video opens Videoloading.
        if (UIScreenController.Instance.CheckNetwork())
        {
            if (RiseSdk.Instance.HasRewardAd(GameDataInfo.Instance.videoTag))
            {
                RiseSdk.Instance.ShowRewardAd(GameDataInfo.Instance.videoTag, 6);
            }
            else
            {
                UIScreenController.Instance.PushPopup("Videoloading");
            }
        }
        else
        {
            UIScreenController.Instance.PushPopup("NoNetworkPopup");
        }
    }

    void SetDoubleView(bool active)
    {
        // The button appears only when a rewarded video is loaded and the network is up; otherwise
        // it is hidden whatever active says, and SetDoubleView(false) after a reward prevents a
        // second claim.
        if (RiseSdk.Instance.HasRewardAd(GameDataInfo.Instance.videoTag) && UIScreenController.Instance.CheckNetwork())
        {
            doubleCollider[raceCellIndex].enabled = active;
            doubleCollider[raceCellIndex].gameObject.SetActive(active);
        }
        else
        {
            doubleCollider[raceCellIndex].enabled = false;
            doubleCollider[raceCellIndex].gameObject.SetActive(false);
        }
    }
}
