/*
 * Drives the character selection screen, which shows the current character's 3D model, its
 * attribute cells and a select button spawned at runtime. Init builds the button and coin box
 * once, and Show then restores a trial character, unlocks characters earned by completed rooms,
 * refreshes the model and subscribes to manager events. Hide clears models, unsubscribes and stops
 * coroutines. Arrow clicks step through the character order and write the choice back to the
 * shared CharacterScreenManager, which holds the displayed type and theme.
 */
using System.Collections;
using UnityEngine;

public class CharacterScreen : UIBaseScreen
{
    [SerializeField]
    private Transform centerAnchor;

    [SerializeField]
    private GameObject characterSelectButtonPrefab;

    private CharacterScreenManager _characterScreenManager;
    private CharacterSelectButton _characterSelectButton;

    [SerializeField]
    private AttributeCellsHelp _attributeCellsHelp;

    [SerializeField]
    private CoinBoxSizer coinBoxSizer;

    bool forceRefreshCharacter;

    private void Awake()
    {
        // Cached in Awake so the event handlers and the arrow navigation all read and write the
        // same manager state.
        _characterScreenManager = CharacterScreenManager.Instance;
    }

    public override void Init()
    {
        base.Init();

        InitCharacterUI();
        coinBoxSizer.Init(true, true);
    }

    private void InitCharacterUI()
    {
        // The button is spawned under the center anchor, and on iPhoneX it gets a fixed local
        // position instead of the configured one.
        GameObject g = NGUITools.AddChild(centerAnchor.gameObject, characterSelectButtonPrefab);

        if (UIScreenController.Instance.curDeviceType == UIScreenController.DeviceType.iPhoneX)
        {
            g.transform.localPosition = new Vector3(0, -85f, 0);
        }
        else
        {
            g.transform.localPosition = UIPosScalesAndNGUIAtlas.Instance.characterScreenSelectedButtonPos;
        }

        _characterSelectButton = g.GetComponent<CharacterSelectButton>();
        _characterSelectButton.Init();

        _attributeCellsHelp.InitAttributeCells();
    }

    public override void Show()
    {
        base.Show();

        // Leaving a character trial puts the previously saved character and skin back as both the
        // current data and the manager's selection.
        if (Game.IsTestChar)
        {
            Game.IsTestChar = false;
            GameDataInfo.Instance.currentCharacter = Game.preCharacter;
            GameDataInfo.Instance.currentThemeIndex = Game.preCharacterSkin;
            CharacterScreenManager.Instance.SelectCharacter((Characters.CharacterType)Game.preCharacter,Game.preCharacterSkin);
        }

        if (forceRefreshCharacter)
        {
            forceRefreshCharacter = false;
        }

        UpdateCharacterModel();

        // Checks consecutive room pairs: with i = 1 it compares rooms 0 and 1. If the earlier room
        // is completed and the next room grants a character that is still locked, that character
        // is unlocked.
        for (int i = 1, len = Cultivate.Blackboard.Instance.roomsOrder.Count; i < len; i++)
        {
            Cultivate.Room room = Cultivate.Blackboard.Instance.GetRoomByIndex(i - 1);
            Cultivate.Room nextRoom = Cultivate.Blackboard.Instance.GetRoomByIndex(i);

            if (room != null && Cultivate.DataBase.Instance.HasRoomCompleted(room.id) &&
            nextRoom != null && nextRoom.characterType != Characters.CharacterType.none &&
            !GameDataInfo.Instance.IsCharacterTypeUnlock(nextRoom.characterType))
            {
                // Passing int.MaxValue as the price argument is what unlocks the character here,
                // without a separate purchase step.
                GameDataInfo.Instance.CollectCharacterPrice(nextRoom.characterType, int.MaxValue);
                // The reward is only queued here. QueueChest shows it one frame later.
                CelebrationRewardManager.AddRewardToUnlock(new CelebrationReward()
                {
                    CelebrationRewardOrigin = CelebrationRewardOrigin.CharacterUnlock,
                    rewardType = CelebrationRewardType.character,
                    characterType = nextRoom.characterType,
                    characterThemeIndex = 0
                }, true);
                TasksManager.Instance.PlayerDidThis(TaskTarget.HaveCharacters, 1, -1);

                _characterSelectButton.ReloadButton();

                // Sends an analytics event keyed by the character's position in the order. Index 0
                // and a type that is not found (-1) send nothing.
                switch (Characters.characterOrder.FindIndex(type=>type==nextRoom.characterType))
                {
                    case 0:
                        break;
                    case 1:
                        IvyCloud.Instance.Statistics("", "", "roles02_unlock");
                        break;
                    case 2:
                        IvyCloud.Instance.Statistics("", "", "roles03_unlock");
                        break;
                    case 3:
                        IvyCloud.Instance.Statistics("", "", "roles04_unlock");
                        break;
                    case 4:
                        IvyCloud.Instance.Statistics("", "", "roles05_unlock");
                        break;
                    case 5:
                        IvyCloud.Instance.Statistics("", "", "roles06_unlock");
                        break;

                }
            }
        }

        StartCoroutine(QueueChest());

        // These subscriptions are removed in Hide. Keeping that pairing prevents handlers from
        // running twice after repeated Show calls.
        _characterScreenManager.onThemeButtonClick += OnThemeButtonClick;
        _characterScreenManager.onUnlockCharacter += OnUnlockCharacter;
    }

    IEnumerator QueueChest()
    {
        // Waits one frame so all rewards queued during Show are counted before the queue is
        // triggered.
        yield return null;
        
        if (CelebrationRewardManager.rewardsToUnlockCount > 0)
        {
            CelebrationRewardManager.canShowMultipleQueuedCelebrations = true;
            UIScreenController.Instance.QueueChest();
            
        }
    }

    public override void Hide()
    {
        base.Hide();

        UIModelController.Instance.ClearModels();

        _characterScreenManager.onThemeButtonClick -= OnThemeButtonClick;
        _characterScreenManager.onUnlockCharacter -= OnUnlockCharacter;

        // Cancels a pending QueueChest if the screen is hidden before its frame elapses.
        StopAllCoroutines();
    }

    void OnThemeButtonClick(int themeId)
    {
        // The type comes from the manager, so theme clicks always apply to the character currently
        // displayed.
        DisplayCharacter3DModel(_characterScreenManager.CurrentShowCharacterType, themeId);

        _characterSelectButton.ReloadButton();
    }

    void OnUnlockCharacter(Characters.CharacterType type, int themeId)
    {
        Debug.Log(type);
        // 消除new
        if (GameDataInfo.Instance.TryRoleStatus.ContainsKey(type))
        {
            // Setting the status to 0 clears the "new" marker, and only for types that already
            // have a trial entry.
            GameDataInfo.Instance.SetTryRoleStatus(type, 0);
        }

        _characterSelectButton.ReloadButton();
        _attributeCellsHelp.UpdateMask(type);
    }


    void UpdateCharacterModel()
    {
        Characters.CharacterType type = _characterScreenManager.CurrentShowCharacterType;
        int themeId = _characterScreenManager.CurrentShowCharacterThemeId;
        // Refreshes the model, button, attribute cells and mask together, so they all reflect the
        // manager's current type and theme.
        DisplayCharacter3DModel(type, themeId);

        _characterSelectButton.ReloadButton();
        _attributeCellsHelp.UpdateAttributeCells(type);
        _attributeCellsHelp.UpdateMask(type);
    }


    void DisplayCharacter3DModel(Characters.CharacterType type, int themeId)
    {
        UIModelController.Instance.ShowMenuCharacterModel(type, themeId);
    }

    //左右箭头
    //left=-1,right=+1
    void OnArrowClick(int add)
    {
        Characters.CharacterType type = _characterScreenManager.CurrentShowCharacterType;
        int index = Characters.characterOrder.IndexOf(type);

        // Adding the count before the modulo keeps the index from going negative. For example,
        // index 0 with add -1 and a count of 6 gives (0 - 1 + 6) % 6 = 5, so left wraps to the
        // last character. An unknown type (-1) with add +1 lands on index 0.
        index = (index + add + Characters.characterData.Count) % Characters.characterData.Count;
        type = Characters.characterOrder[index];
        // The newly shown character opens on the theme that was last selected for it, not the
        // theme that was on screen before.
        int themeId = GameDataInfo.Instance.GetIndexForLastSelectedTheme(type);

        _characterScreenManager.CurrentShowCharacterType = type;
        _characterScreenManager.CurrentShowCharacterThemeId = themeId;

        UpdateCharacterModel();
    }

    public void OnLeftArrowClick()
    {
        OnArrowClick(-1);
    }

    public void OnRightArrowClick()
    {
        OnArrowClick(1);
    }
}
