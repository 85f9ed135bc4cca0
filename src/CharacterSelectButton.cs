/*
 * Drives the action button under the character view for the type and theme that
 * CharacterScreenManager currently shows. ReloadButton copies that pair, looks up its model and
 * theme, and has SetStateAccordingCharacterInfo pick a State. SetState then toggles the child
 * objects, the ChangeStateTo methods fill their labels, and UpdateTryButton shows or hides the try
 * and play buttons. OnClick acts on the current state: buy, play reward ad 12 or select. Finished
 * reward ads arrive through RiseSdkListener.OnAdEvent while the button is enabled: id 20 grants a
 * trial, and id 12 counts toward a free unlock. Trial status 1 means the trial video was watched,
 * and 2 means the trial is being played.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Cultivate;

/// <summary>
/// character select button.
/// </summary>
public class CharacterSelectButton : MonoBehaviour
{
    /// <summary>
    /// SetState's switch lays out every member except None, which is only the starting value, so
    /// the first real SetState never returns early.
    /// </summary>
    public enum State
    {
        Select,
        Locked,
        LockedTheme,
        Buy,
        None,
        freeWatch, //尚未看过解锁广告，可以观看
        freeWatchWait, //看过广告后的等待倒计时
    };

    State state;

    [SerializeField]
    UISprite fillBgSpr  = null;//按钮的背景精灵

    [SerializeField]
    GameObject selectGo = null;//包含选择文本的对象

    [SerializeField]
    GameObject buyGo = null;//包含购买文本的对象

    [SerializeField]
    GameObject lockedGo = null;//包含锁定文本的对象
    [SerializeField]
    GameObject lockedThemeGo = null;//包含锁定主题文本的对象


    [SerializeField]
    GameObject freeBtn = null;//看广告免费解锁的按钮

    [SerializeField]
    GameObject tryButton = null;//试用按钮，播放视频

    [SerializeField]
    GameObject playButton = null;//play按钮,玩试用角色

    [SerializeField]
    UILabel selectLbl = null; //"Select" 或者 "Selected" 文本

    [SerializeField]
    UILabel buyAmountLbl = null;//显示购买金额的文本

    [SerializeField]
    UISprite buyUnitSpr = null;//货币图标,只在Buy中使用

    [SerializeField]
    UILabel buyYouHaveLbl = null;

    [SerializeField]
    UILabel lockedDescripeLbl = null;

    [SerializeField]
    UILabel lockedAmountLbl = null;  //解锁主题所需的金额文本

    [SerializeField]
    UISprite lockedUnitSpr = null;  //解锁主题的货币图标

    [SerializeField]
    UILabel lockedYouHaveLbl = null;

    [SerializeField]
    UILabel lockDescripeLbl = null;//主题解锁描述文本

    [SerializeField]
    UILabel watchNumDesLabel = null;

    [SerializeField]
    UILabel watchNumLabel = null;

    [SerializeField]
    UILabel watchTime = null;

    /// <summary>
    /// Used in Update with hours, minutes and seconds as arguments 0, 1 and 2.
    /// </summary>
    [SerializeField]
    string timeFormat;

    /// <summary>
    /// Used in ChangeStateToLockState with the previous room name as argument 0 and the model name
    /// as argument 1.
    /// </summary>
    [SerializeField]
    string lockedFormat;

    /// <summary>
    /// UpdateTryButton offers the try and play buttons only for types in this array.
    /// </summary>
    [SerializeField]
    Characters.CharacterType[] characterTypeForTry = null; //可以看视频试用的角色

    #region 来自UIChar
    /// <summary>
    /// Copied from CharacterScreenManager on each ReloadButton; OnClick and OnFreeReward act on
    /// these copies, not on the manager's current values.
    /// </summary>
    Characters.CharacterType type;
    int themeId;
    /// <summary>
    /// True only in Select state when this pair is the saved current character and no trial is in
    /// use.
    /// </summary>
    bool isSelected;

    /// <summary>
    /// Set first from the character model; a theme, when there is one, replaces all three.
    /// </summary>
    Characters.UnlockType unlockType;
    int price;
    string lockDescipe;
    #endregion

    /// <summary>
    /// Set by Init; OnClick ignores clicks until then.
    /// </summary>
    private bool _inited = false;
    /// <summary>
    /// Set after ad 12 finishes, so that Update calls ReloadButton once when the watch countdown
    /// turns negative.
    /// </summary>
    bool _active;
    [SerializeField]
    CheckRewardAdOfIconColor checkRewardColor = null;

    [SerializeField] private UISprite videoIcon = null;
    [SerializeField] private UILabel videoLabel = null;

    /// <summary>
    /// ChangeButtonBgSprite uses selectedColor for background id 2 and selectColor for every other
    /// id.
    /// </summary>
    public Color selectedColor;
    public Color selectColor;
    /// <summary>
    /// Must run before clicks count. Resetting to None makes the next SetState apply its layout in
    /// full.
    /// </summary>
    public void Init()
    {
        _inited = true;

        //初始状态为None
        state = State.None;
        UIEventListener.Get(tryButton).onClick = OnTry;
        UIEventListener.Get(playButton).onClick = OnPlay;
    }

    void OnEnable()
    {
        // Removing before adding means a repeated enable does not register the handler twice.
        RiseSdkListener.OnAdEvent -= OnFreeReward;
        RiseSdkListener.OnAdEvent += OnFreeReward;
    }

    void OnDisable()
    {
        RiseSdkListener.OnAdEvent -= OnFreeReward;
    }

    /// <summary>
    /// Locked, LockedTheme, freeWatchWait and None do nothing on click.
    /// </summary>
    public void OnClick()
    {
        if (!_inited)
        {
            return;
        }

        if (state == State.Buy)
        {
            PurchaseHandler.Instance.PurchaseCharacter(type, themeId);
        }
        else if (state == State.freeWatch)
        {
            if (UIScreenController.Instance.CheckNetwork())
            {
                if (RiseSdk.Instance.HasRewardAd(GameDataInfo.Instance.videoTag))
                {
                    // Id 12 is the one OnFreeReward counts toward the watch-to-unlock total.
                    RiseSdk.Instance.ShowRewardAd(GameDataInfo.Instance.videoTag, 12);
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
        else if (state == State.Select)
        {
            // Clicking a button that already shows Selected does nothing.
            if (!isSelected)
            {
                // Ends any running trial before switching to an owned character.
                ResetTryRoleStatus();
                CharacterScreenManager.Instance.SelectCharacter(type, themeId);
                ReloadButton();
            }
        }
    }

    /// <summary>
    /// Status 2 marks a trial in use; each such type is set back to 1 (watched), so its play button
    /// can appear again. The keys are gathered first and updated after the loop over TryRoleStatus
    /// ends.
    /// </summary>
    public void ResetTryRoleStatus()
    {
        List<Characters.CharacterType> trialsInUse = new List<Characters.CharacterType>();
        foreach (var item in GameDataInfo.Instance.TryRoleStatus)
        {
            if (GameDataInfo.Instance.GetTryRoleStatus(item.Key) == 2)
            {
                trialsInUse.Add(item.Key);
            }
        }
        if (trialsInUse.Count > 0)
        {
            for (int i = 0; i < trialsInUse.Count; i++)
            {
                GameDataInfo.Instance.SetTryRoleStatus(trialsInUse[i], 1);
            }
        }
    }

    /// <summary>
    /// Records the click events, then shows reward ad 20, which OnFreeReward treats as the trial
    /// reward. Without a network a popup is shown; with a network but no ad ready, the slider
    /// controller's network-error handler is called.
    /// </summary>
    public void OnTry(GameObject go)
    {
        IvyCloud.Instance.Statistics("", "", "click_video_all_success",0);
        RiseSdk.Instance.TrackEvent("click_video_all_success", "default,default");
        RiseSdk.Instance.TrackEvent("click_video_try_role", "default,default");
        IvyCloud.Instance.Statistics("", "", "click_video_try_role",0);
        if (UIScreenController.Instance.CheckNetwork())
        {
            if (RiseSdk.Instance.HasRewardAd(GameDataInfo.Instance.videoTag))
            {
                RiseSdk.Instance.ShowRewardAd(GameDataInfo.Instance.videoTag, 20);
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

    /// <summary>
    /// If no trial of the shown type is running, it marks it as status 2 and selects the shown
    /// pair. Game.preCharacter and preCharacterSkin are stored only when IsTestChar is still false,
    /// so a chain of trials keeps the first owned character. FrontUI is pushed in both cases.
    /// </summary>
    public void OnPlay(GameObject go)
    {
        if (GameDataInfo.Instance.GetTryRoleStatus(CharacterScreenManager.Instance.CurrentShowCharacterType) != 2)
        {
            GameDataInfo.Instance.SetTryRoleStatus(CharacterScreenManager.Instance.CurrentShowCharacterType, 2);
            if (!Game.IsTestChar)
            {
                Game.IsTestChar = true;
                Game.preCharacter = GameDataInfo.Instance.currentCharacter;
                Game.preCharacterSkin = GameDataInfo.Instance.currentThemeIndex;
            }
            CharacterScreenManager.Instance.SelectCharacter(CharacterScreenManager.Instance.CurrentShowCharacterType, CharacterScreenManager.Instance.CurrentShowCharacterThemeId);
        }

        UIScreenController.Instance.PushScreen("FrontUI");
    }

    /// <summary>
    /// Only ON_VIDEO_FINISH is handled. Every enabled button gets the event and reacts on its own.
    /// </summary>
    private void OnFreeReward(RiseSdk.AdEventType type, int id, string tag, int eventType)
    {
        if (type == RiseSdk.AdEventType.ON_VIDEO_FINISH)
        {
            if (id == 20)
            {
                RiseSdk.Instance.TrackEvent("video_try_role", "default,default");
                IvyCloud.Instance.Statistics("", "", "video_try_role",0);
                if (tryButton.activeSelf == true)
                {
                    tryButton.SetActive(false);
                }
                if (!playButton.activeSelf)
                {
                    playButton.SetActive(true);
                }
                // Status 1 makes UpdateTryButton keep play shown and try hidden on later reloads.
                GameDataInfo.Instance.SetTryRoleStatus(CharacterScreenManager.Instance.CurrentShowCharacterType, 1);
            }
            if (id == 12)
            {
                GameDataInfo.Instance.StartWatchLockChar();
                // Lets Update reload the button once the countdown it now shows has run out.
                _active = true;

                ReloadButton();
                Time.timeScale = 1f;
                // The unlock happens on the third finished watch. Before that,
                // ChangeStateToFreeWatchState shows 3 minus the count, so one watch shows "2
                // times". The model's price is passed to CollectCharacterPrice, the character is
                // reported bought with theme 0, and HaveCharacters task progress is added.
                if (GameDataInfo.Instance.WatchLockCharNum > 2)
                {
                    Characters.Model model = Characters.characterData[this.type];
                    GameDataInfo.Instance.CollectCharacterPrice(this.type, model.Price);
                    CharacterScreenManager.Instance.CharacterPurchaseSuccessful(this.type, 0);
                    TasksManager.Instance.PlayerDidThis(TaskTarget.HaveCharacters, 1);
                }
            }
        }
    }

    /// <summary>
    /// Call this after the shown character or theme changes; it reloads the pair from
    /// CharacterScreenManager, so it does not rely on older copies.
    /// </summary>
    public void ReloadButton()
    {
        type = CharacterScreenManager.Instance.CurrentShowCharacterType;
        themeId = CharacterScreenManager.Instance.CurrentShowCharacterThemeId;
        
        Characters.Model model = Characters.characterData[type];
        CharacterTheme theme = CharacterThemes.GetThemeForCharacter(type, themeId);

        //更改角色状态
        SetStateAccordingCharacterInfo(model, theme);

        UpdateTryButton(model, theme);
    }

    /// <summary>
    /// States are checked in order. A locked character bound to a room becomes Locked. A locked
    /// character at position 1 of characterOrder becomes freeWatch or freeWatchWait. An owned
    /// character with no theme, or an unlocked theme, becomes Select. A locked character with a
    /// locked theme becomes LockedTheme. Anything else is Buy, including an owned character with a
    /// locked theme, which then shows the theme's price.
    /// </summary>
    void SetStateAccordingCharacterInfo(Characters.Model model, CharacterTheme theme)
    {
        // A non-null result from IsBindWithRoom counts as bound.
        bool isBoundToRoom = Blackboard.Instance.IsBindWithRoom(type) != null;

        unlockType = model.unlockType;
        price = model.Price;
        lockDescipe = string.Empty;

        bool isCharacterTypeUnlock = GameDataInfo.Instance.IsCharacterTypeUnlock(type);

        bool isTheme = theme != null;
        bool isThemeUnlock = false;

        if (isTheme)
        {
            unlockType = theme.unlockType;
            price = theme.price;
            lockDescipe = theme.unlockDescription;
            isThemeUnlock = GameDataInfo.Instance.IsThemeUnlockedForCharacter(type, themeId);
        }

        if (!isCharacterTypeUnlock && isBoundToRoom)
        {
            SetState(State.Locked);
            ChangeStateToLockState();
        }
        else if (!isCharacterTypeUnlock && Characters.characterOrder.IndexOf(type) == 1)
        {
            // Negative ticks mean no watch countdown is running, so another ad can be offered.
            if (GameDataInfo.Instance.StartWatchLockCharTime.Ticks < 0)
            {
                SetState(State.freeWatch);
                checkRewardColor.RefreshColor(true);
            }
            else
            {
                SetState(State.freeWatchWait);
            }

            ChangeStateToFreeWatchState();
        }
        else if (isCharacterTypeUnlock && (!isTheme || isThemeUnlock))
        {
            SetState(State.Select);
            isSelected = GameDataInfo.Instance.currentCharacter == (int)type && GameDataInfo.Instance.currentThemeIndex == themeId;
            // Any trial in use (status 2) clears isSelected, so no button reads Selected during a
            // trial.
            if (GameDataInfo.Instance.TryRoleStatus.Count > 0)
            {
                foreach (var item in GameDataInfo.Instance.TryRoleStatus)
                {
                    if (GameDataInfo.Instance.GetTryRoleStatus(item.Key) == 2)
                    {
                        isSelected = false;
                        break;
                    }
                }
            }
            ChangeStateToSelectState();
        }
        else if (!isCharacterTypeUnlock && isTheme && !isThemeUnlock)
        {
            SetState(State.LockedTheme);
            ChangeStateToLockThemeState();
        }
        else
        {
            SetState(State.Buy);
            ChangeStateToBuyState();
        }
    }
    /// <summary>
    /// Example: with WatchLockCharNum at 1 the label reads "2 times".
    /// </summary>
    private void ChangeStateToFreeWatchState()
    {
        watchNumLabel.text = (3 - GameDataInfo.Instance.WatchLockCharNum).ToString() + " times";
        ChangeButtonBgSprite(3);
    }

    /// <summary>
    /// Refreshes the countdown label every frame. Only hours, minutes and seconds are shown, so
    /// whole days are dropped. The reload runs once, when the time turns negative after an ad-12
    /// watch.
    /// </summary>
    private void Update()
    {
        TimeSpan value = GameDataInfo.Instance.StartWatchLockCharTime;
        watchTime.text = string.Format(timeFormat, value.Hours, value.Minutes, value.Seconds);
        if (value.Ticks < 0 && _active)
        {
            ReloadButton();
            _active = false;
        }
    }

    /// <summary>
    /// Id 2 uses fill sprite index 1 and selectedColor; any other id (1 or 3 here) uses index 0 and
    /// selectColor.
    /// </summary>
    void ChangeButtonBgSprite(int id)
    {
        if (id != 2)
        {
            fillBgSpr.spriteName = string.Format(UIPosScalesAndNGUIAtlas.Instance.fillSpriteNameFormat, 0);
            selectLbl.color = selectColor;
        }
        else
        {
            fillBgSpr.spriteName = string.Format(UIPosScalesAndNGUIAtlas.Instance.fillSpriteNameFormat, 1);
            selectLbl.color = selectedColor;
        }
    }

    //设置其子对象的可见状态和界面背景精灵的相应显示精灵
    void SetState(State state)
    {
        // Repeating a state returns early without touching children, except freeWatchWait, which
        // falls through and lays itself out again.
        if (this.state == state)
        {
            if (this.state == State.freeWatchWait)
            {
                fillBgSpr.color = new Color(0f, 1f, 1f, 1f);
            }
            else
            {
                return;
            }
        }

        this.state = state;

        // Each case sets the same set of toggles. Only freeWatch and freeWatchWait also set the
        // watch count and time labels.
        switch (state)
        {
            case State.Buy:
                fillBgSpr.color = new Color(255f, 255f, 255f, 255f);
                freeBtn.SetActive(false);
                buyGo.SetActive(true);
                selectGo.SetActive(false);
                lockedGo.SetActive(false);
                lockedThemeGo.SetActive(false);
                videoIcon.gameObject.SetActive(false);
                videoLabel.gameObject.SetActive(false);
                break;
            case State.Locked:
                fillBgSpr.color = new Color(0f, 1f, 1f, 1f);
                freeBtn.SetActive(false);
                buyGo.SetActive(false);
                selectGo.SetActive(false);
                lockedGo.SetActive(true);
                lockedThemeGo.SetActive(false);
                videoIcon.gameObject.SetActive(false);
                videoLabel.gameObject.SetActive(false);
                break;
            case State.LockedTheme:
                fillBgSpr.color = new Color(0f, 1f, 1f, 1f);
                freeBtn.SetActive(false);
                buyGo.SetActive(false);
                selectGo.SetActive(false);
                lockedGo.SetActive(false);
                lockedThemeGo.SetActive(true);
                videoIcon.gameObject.SetActive(false);
                videoLabel.gameObject.SetActive(false);
                break;
            case State.Select:
                fillBgSpr.color = new Color(255f, 255f, 255f, 255f);
                freeBtn.SetActive(false);
                buyGo.SetActive(false);
                selectGo.SetActive(true);
                lockedGo.SetActive(false);
                lockedThemeGo.SetActive(false);
                videoIcon.gameObject.SetActive(false);
                videoLabel.gameObject.SetActive(false);
                break;
            case State.freeWatch:
                fillBgSpr.color = new Color(255f, 255f, 255f, 255f);
                freeBtn.SetActive(true);
                buyGo.SetActive(false);
                selectGo.SetActive(false);
                lockedGo.SetActive(false);
                lockedThemeGo.SetActive(false);
                watchNumLabel.gameObject.SetActive(true);
                watchTime.gameObject.SetActive(false);
                watchNumDesLabel.gameObject.SetActive(true);
                videoIcon.gameObject.SetActive(true);
                videoLabel.gameObject.SetActive(true);
                break;
            case State.freeWatchWait:
                fillBgSpr.color = new Color(0f, 1f, 1f, 1f);
                freeBtn.SetActive(true);
                buyGo.SetActive(false);
                selectGo.SetActive(false);
                lockedGo.SetActive(false);
                lockedThemeGo.SetActive(false);
                watchNumLabel.gameObject.SetActive(false);
                watchNumDesLabel.gameObject.SetActive(false);
                watchTime.gameObject.SetActive(true);
                videoIcon.gameObject.SetActive(false);
                videoLabel.gameObject.SetActive(false);
                break;
        }
    }

    void ChangeStateToBuyState()
    {
        ChangeButtonBgSprite(3);
        // An unlock type other than coins or keys leaves the currency sprite as it was; the amount
        // is still written.
        switch (unlockType)
        {
            case Characters.UnlockType.coins:
                buyUnitSpr.spriteName = UIPosScalesAndNGUIAtlas.Instance.coin;
                buyYouHaveLbl.text = string.Empty;
                break;
            case Characters.UnlockType.keys:
                buyUnitSpr.spriteName = UIPosScalesAndNGUIAtlas.Instance.key;
                buyYouHaveLbl.text = string.Empty;
                break;
        }
        buyAmountLbl.text = price.ToString();
    }


    /// <summary>
    /// Background id 2 marks the selected button; any other id gives the normal look.
    /// </summary>
    void ChangeStateToSelectState()
    {
        if (isSelected)
        {
            ChangeButtonBgSprite(2);
            selectLbl.text = "Selected";
        }
        else
        {
            ChangeButtonBgSprite(3);
            selectLbl.text = "Select";
        }
    }

    void ChangeStateToLockState()
    {
        ChangeButtonBgSprite(1);

        Characters.Model model = Characters.characterData[type];
        // The name of the room before the bound room fills argument 0 of lockedFormat.
        string preRoomName = Blackboard.Instance.IsBindWithPreRoom(type);

        lockedDescripeLbl.text = string.Format(lockedFormat, preRoomName, model.name);
    }

    /// <summary>
    /// Same currency handling as the buy view, plus the theme's unlock description.
    /// </summary>
    void ChangeStateToLockThemeState()
    {
        ChangeButtonBgSprite(1);

        switch (unlockType)
        {
            case Characters.UnlockType.coins:
                lockedUnitSpr.spriteName = UIPosScalesAndNGUIAtlas.Instance.coin;
                lockedYouHaveLbl.text = string.Empty;
                break;
            case Characters.UnlockType.keys:
                lockedUnitSpr.spriteName = UIPosScalesAndNGUIAtlas.Instance.key;
                lockedYouHaveLbl.text = string.Empty;
                break;
        }

        lockedAmountLbl.text = price.ToString();
        lockDescripeLbl.text = lockDescipe;
    }

    /// <summary>
    /// Try shows only for a listed, locked character with no theme whose trial status is neither 1
    /// nor 2. Play shows under the same first three conditions when the status is 1 or 2. The two
    /// buttons are therefore never shown together by this method.
    /// </summary>
    private void UpdateTryButton(Characters.Model model, CharacterTheme theme)
    {
        bool isTry = false;
        bool isCharacterTypeUnlock = GameDataInfo.Instance.IsCharacterTypeUnlock(type);
        // Stops at the first match; duplicates in the array make no difference.
        for (int i = 0, count = characterTypeForTry.Length; i < count; i++)
        {
            if (characterTypeForTry[i] == type)
            {
                isTry = true;
            }

            if (isTry)
            {
                break;
            }
        }

        if (isTry && !isCharacterTypeUnlock && theme == null && 
            GameDataInfo.Instance.GetTryRoleStatus(CharacterScreenManager.Instance.CurrentShowCharacterType) != 1 &&
             GameDataInfo.Instance.GetTryRoleStatus(CharacterScreenManager.Instance.CurrentShowCharacterType) != 2)
        {
            // activeSelf is checked so SetActive is only called when the visibility actually
            // changes.
            if (!tryButton.activeSelf)
                tryButton.SetActive(true);
        }
        else
        {
            if (tryButton.activeSelf)
                tryButton.SetActive(false);
        }
        if (isTry && !isCharacterTypeUnlock && theme == null)
        {
            if (GameDataInfo.Instance.GetTryRoleStatus(CharacterScreenManager.Instance.CurrentShowCharacterType) == 1 || GameDataInfo.Instance.GetTryRoleStatus(CharacterScreenManager.Instance.CurrentShowCharacterType) == 2)
            {
                if (!playButton.activeSelf)
                    playButton.SetActive(true);
            }
            else
            {
                if (playButton.activeSelf)
                    playButton.SetActive(false);
            }
        }
        else
        {
            if (playButton.activeSelf)
                playButton.SetActive(false);
        }
    }
}
