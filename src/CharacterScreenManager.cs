/*
 * Holds, in one lazily created instance, which character type and theme the character screen is
 * showing. SelectCharacter and CharacterPurchaseSuccessful write that pair, push it to
 * UIModelController through SelectCharacterForPlay, and then call the matching delegate field if
 * it has subscribers. OnThemeButtonClick changes only the theme id. While the fields still hold
 * their sentinels (none and -1), the two properties fill them from GameDataInfo's saved current
 * character and theme.
 */
using UnityEngine;
using Cultivate;

public class CharacterScreenManager
{
    private static CharacterScreenManager _instance;

    public delegate void OnSelectCharacterDelegate();
    /// <summary>
    /// Called at the end of SelectCharacter; it is null when nothing has subscribed, so each caller
    /// checks it first.
    /// </summary>
    public OnSelectCharacterDelegate onSelectCharacter;

    public delegate void OnUnlockCharacterDelegate(Characters.CharacterType type, int id);
    /// <summary>
    /// Called by CharacterPurchaseSuccessful with the bought type and theme id, after the unlock
    /// animation starts and before the save.
    /// </summary>
    public OnUnlockCharacterDelegate onUnlockCharacter;

    public delegate void OnThemeButtonClickDelegate(int id);
    public OnThemeButtonClickDelegate onThemeButtonClick;

    //为了让CharacterSelectButton.cs能获得当前显示的是哪个角色。
    private Characters.CharacterType currentShowCharacterType = Characters.CharacterType.none;
    private int currentShowCharacterThemeId = -1;

    public CharacterScreenManager()
    {

    }

    public static CharacterScreenManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CharacterScreenManager();
            }

            return _instance;
        }
    }

    public void CharacterPurchaseFailure()
    {

    }

    /// <summary>
    /// Sends two statistics events only for types at positions 6 to 11 of characterOrder. For
    /// example, position 7 sends "roles08_unlock" and "use_gems_buy_role08". Lower positions, and
    /// types not in the list, send nothing. It then shows the bought pair, plays the unlock
    /// animation, notifies subscribers and saves.
    /// </summary>
    public void CharacterPurchaseSuccessful(Characters.CharacterType type, int themeId)
    {

        // IndexOf gives -1 for a type missing from characterOrder, which falls to default.
        int index = Characters.characterOrder.IndexOf(type);
        switch (index)
        {
            case 0:
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                IvyCloud.Instance.Statistics("", "", "roles07_unlock",0);
                IvyCloud.Instance.Statistics("", "", "use_coins_buy_role07",0);
                break;
            case 7:
                IvyCloud.Instance.Statistics("", "", "roles08_unlock",0);
                IvyCloud.Instance.Statistics("", "", "use_gems_buy_role08",0);
                break;
            case 8:
                IvyCloud.Instance.Statistics("", "", "roles09_unlock",0);
                IvyCloud.Instance.Statistics("", "", "use_gems_buy_role09",0);
                break;
            case 9:
                IvyCloud.Instance.Statistics("", "", "roles10_unlock",0);
                IvyCloud.Instance.Statistics("", "", "use_coins_buy_role10",0);
                break;
            case 10:
                IvyCloud.Instance.Statistics("", "", "roles11_unlock",0);
                IvyCloud.Instance.Statistics("", "", "use_gems_buy_role11",0);
                break;
            case 11:
                 IvyCloud.Instance.Statistics("", "", "roles12_unlock",0);
                 IvyCloud.Instance.Statistics("", "", "use_gems_buy_role12",0);
                break;
            default:
                break;
        }
        // The fields are set before SelectCharacterForPlay so the model controller gets the bought
        // pair, not the one shown before.
        currentShowCharacterType = type;
        currentShowCharacterThemeId = themeId;
        SelectCharacterForPlay();

        //购买角色后立即播放解锁动画。
        UIScreenController.Instance.ShowUnlockAnimationForCharacter(type, themeId);

        if (onUnlockCharacter != null)
        {
            onUnlockCharacter(type, themeId);
        }

        //产品要求买角色立马保存
        GameDataInfo.Instance.SaveIfDirty();
    }

    /// <summary>
    /// Unlike the purchase path, this neither saves nor calls onUnlockCharacter.
    /// </summary>
    public void SelectCharacter(Characters.CharacterType type, int themeId)
    {
        currentShowCharacterType = type;
        currentShowCharacterThemeId = themeId;
        SelectCharacterForPlay();

        if (onSelectCharacter != null)
        {
            onSelectCharacter();
        }
    }

    /// <summary>
    /// Reads the raw fields, not the properties, so a sentinel still in place is passed on
    /// unchanged.
    /// </summary>
    private void SelectCharacterForPlay()
    {
        UIModelController.Instance.SelectCharacterForPlay(currentShowCharacterType, currentShowCharacterThemeId);
    }

    /// <summary>
    /// Only the theme id changes and the model is not updated here; the shown type stays as it was.
    /// </summary>
    public void OnThemeButtonClick(int themeId)
    {
        currentShowCharacterThemeId = themeId;

        if (onThemeButtonClick != null)
        {
            onThemeButtonClick(themeId);
        }
    }

    /// <summary>
    /// On a read while the field is none, it copies GameDataInfo.currentCharacter (cast to the
    /// enum) and keeps it. Later reads return the kept value even if GameDataInfo changes.
    /// </summary>
    public Characters.CharacterType CurrentShowCharacterType
    {
        get
        {
            if (currentShowCharacterType == Characters.CharacterType.none)
            {
                currentShowCharacterType = (Characters.CharacterType)GameDataInfo.Instance.currentCharacter;
            }

            return currentShowCharacterType;
        }
        set
        {
            currentShowCharacterType = value;
        }
    }

    /// <summary>
    /// Same pattern as the type: -1 is replaced by GameDataInfo.currentThemeIndex on first read,
    /// then kept.
    /// </summary>
    public int CurrentShowCharacterThemeId
    {
        get
        {
            if (currentShowCharacterThemeId == -1)
            {
                currentShowCharacterThemeId = GameDataInfo.Instance.currentThemeIndex;
            }

            return currentShowCharacterThemeId;
        }
        set
        {
            currentShowCharacterThemeId = value;
        }
    }
}
