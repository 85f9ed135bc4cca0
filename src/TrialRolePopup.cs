/*
 * Offers a character either as a trial unlocked by rewarded video or as a purchase. Show picks the
 * character, from the static test fields when isTestCharacter is set or from the game's selection,
 * displays its model, price and currency icon, and lets ReloadUI swap the try button for no-thanks
 * in test mode. The try button requests reward id 11; OnFreeReward, registered while enabled, then
 * replaces try with play and switches the player to the trial character. The toggle stores an
 * ignore flag with a one-day timestamp.
 */
using System;
using UnityEngine;

public class TrialRolePopup : UIBaseScreen
{
    [SerializeField]
    GameObject buyGo;
    [SerializeField]
    GameObject tryGo;
    [SerializeField]
    GameObject playGo;
    [SerializeField]
    GameObject noThankGo;

    [SerializeField]
    UILabel titleLbl;

    [SerializeField]
    UIToggle toggle;

    
    // 购买部分相关
    [SerializeField]
    UISprite buyIcon;
    [SerializeField]
    UILabel priceLbl;

    /// <summary>
    /// Static, so it survives between openings; when true the popup acts as a buy prompt for
    /// testCharacterType.
    /// </summary>
    public static bool isTestCharacter;

    [HideInInspector]
    public static Characters.CharacterType testCharacterType;

    Characters.CharacterType characterType;
    /// <summary>
    /// Not assigned in this class, so trial selection uses theme 0.
    /// </summary>
    private int characterThemeIndex;

    public static TrialRolePopup instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Buy, try and play clicks are wired in code, once per Awake.
        UIEventListener.Get(buyGo).onClick = OnBuyClick;
        UIEventListener.Get(tryGo).onClick = OnTryClick;
        UIEventListener.Get(playGo).onClick = OnPlayClick;
    }

    public override void Show()
    {
        base.Show();
        if (isTestCharacter)
        {
            this.characterType = testCharacterType;
        }
        else
        {
            this.characterType = Game.Instance.selectedCharacterType;
        }
        UIModelController.Instance.ActivateTrailRoleModel(characterType, 0);

        //购买部分
        Characters.Model cm = Characters.characterData[characterType];
        // Only coin and key unlock types set the icon; any other type keeps the previous sprite.
        if (cm.unlockType == Characters.UnlockType.coins)
        {
            buyIcon.spriteName = UIPosScalesAndNGUIAtlas.Instance.coin;
        }
        if (cm.unlockType == Characters.UnlockType.keys)
        {
            buyIcon.spriteName = UIPosScalesAndNGUIAtlas.Instance.key;
        }
        priceLbl.text = cm.Price.ToString();

        toggle.value = GameDataInfo.Instance.ignoreTrailRolePopup;
        // Play starts hidden on every Show and appears only after a reward arrives.
        if (playGo.activeSelf)
        {
            playGo.SetActive(false);
        }
        ReloadUI();
    }

    void ReloadUI()
    {
        tryGo.SetActive(!isTestCharacter);
        noThankGo.SetActive(isTestCharacter);
        titleLbl.text = isTestCharacter ? "Buy Role" : "Trial Role?";
    }

    public override void Hide()
    {
        UIModelController.Instance.ClearTutorialPopup();
        base.Hide();
    }

    void OnEnable()
    {
        RiseSdkListener.OnAdEvent -= OnFreeReward;
        RiseSdkListener.OnAdEvent += OnFreeReward;
    }

    void OnDisable()
    {
        RiseSdkListener.OnAdEvent -= OnFreeReward;
    }

    void OnBuyClick(GameObject go)
    {
        PurchaseHandler.Instance.PurchaseCharacter(characterType, 0);
    }

    void OnTryClick(GameObject go)
    {
        //统计
        IvyCloud.Instance.Statistics(string.Empty, string.Empty, "click_video_all_success", 0, null);
        RiseSdk.Instance.TrackEvent("click_video_all_success", "default,default");

        RiseSdk.Instance.TrackEvent("click_video_try_menu", "default,default");

        //统计
        IvyCloud.Instance.Statistics(string.Empty, string.Empty, "click_video_try_menu", 0, null);
        // Offline opens NoNetworkPopup; online without a loaded video reports a net error through
        // the slider controller.
        if (UIScreenController.Instance.CheckNetwork())
        {
            if (RiseSdk.Instance.HasRewardAd(GameDataInfo.Instance.videoTag))
            {
                RiseSdk.Instance.ShowRewardAd(GameDataInfo.Instance.videoTag, 11);
            }
            else
            {
                UISliderInController.Instance.OnNetErrorPickedUp();
            }
        }
        else
        {
            UIScreenController.Instance.PushPopup("NoNetworkPopup");
        }
    }

    void OnFreeReward(RiseSdk.AdEventType type, int id, string tag, int eventType)
    {
        // Id 11 matches the one OnTryClick passes to ShowRewardAd.
        if (type == RiseSdk.AdEventType.FREE_REWARD && id == 11)
        {
            RiseSdk.Instance.TrackEvent("video_try_menu", "default,default");

            //统计
            IvyCloud.Instance.Statistics(string.Empty, string.Empty, "video_try_menu", 0, null);
            if (tryGo.activeSelf)
            {
                tryGo.SetActive(false);
            }
            if (!playGo.activeSelf)
            {
                playGo.SetActive(true);
            }
            // Status 2 is written once per character. The pre-trial character and theme are saved
            // only while IsTestChar is false, so trialling B then C from A keeps A as
            // preCharacter.
            if (GameDataInfo.Instance.GetTryRoleStatus(characterType) != 2)
            {
                GameDataInfo.Instance.SetTryRoleStatus(characterType, 2);
                if (!Game.IsTestChar)
                {
                    Game.IsTestChar = true;
                    Game.preCharacter = GameDataInfo.Instance.currentCharacter;
                    Game.preCharacterSkin = GameDataInfo.Instance.currentThemeIndex;
                }
                CharacterScreenManager.Instance.SelectCharacter(characterType, characterThemeIndex);
            }
        }
    }

    void OnPlayClick(GameObject go)
    {
        UIScreenController.Instance.ClosePopup(null);
    }

    public void OnIgnoreTrailTolePopup()
    {
        if (UIToggle.current.value)
        {
            // Unchecking clears the flag but leaves the timestamp; checking stamps now plus one
            // day in UTC.
            GameDataInfo.Instance.ignoreTrialRoleNextTime = DateTime.UtcNow.AddDays(1);
            GameDataInfo.Instance.ignoreTrailRolePopup = true;
        }
        else
        {
            GameDataInfo.Instance.ignoreTrailRolePopup = false;
        }
    }

    /// <summary>
    /// The tutorial popup model is shown while this popup has focus and cleared on Hide.
    /// </summary>
    public override void GainFocus()
    {
        UIModelController.Instance.ActivateTutorialPopup(true);
    }

    public override void LooseFocus()
    {
        UIModelController.Instance.ActivateTutorialPopup(false);
    }
}
