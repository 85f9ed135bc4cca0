using System;

public class Game
{
    private static Game _instance;
    public static Game Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Game();
            }
            return _instance;
        }
    }

    // Set while a trial character is played; preCharacter and preCharacterSkin are put back after,
    // the saved character until a trial sets them.
    public static bool IsTestChar;
    static int? pre, preSkin;
    public static int preCharacter { get { return pre ?? GameDataInfo.Instance.currentCharacter; } set { pre = value; } }
    public static int preCharacterSkin { get { return preSkin ?? GameDataInfo.Instance.currentThemeIndex; } set { preSkin = value; } }

    public Characters.CharacterType[] tryCharacterType = { Characters.CharacterType.Sam, Characters.CharacterType.Ada };
    public bool useTryRole;
    public Characters.CharacterType selectedCharacterType;
    public bool? IsInGame = false;
    public bool unlockCategoryByMission;
    public bool sideMissionChangeRoom;
    public Action<bool> rewardAdCallback;
    private int rewardSlot;

    // Calls back true when the video's reward arrives, false at once when no video is loaded.
    public void showRewardAd(int slot, Action<bool> callback, object extra)
    {
        if (!RiseSdk.Instance.HasRewardAd(GameDataInfo.Instance.videoTag))
        {
            callback(false);
            return;
        }
        rewardAdCallback = callback;
        rewardSlot = slot;
        RiseSdkListener.OnAdEvent -= OnAdEvent;
        RiseSdkListener.OnAdEvent += OnAdEvent;
        RiseSdk.Instance.ShowRewardAd(GameDataInfo.Instance.videoTag, slot);
    }

    private void OnAdEvent(RiseSdk.AdEventType type, int id, string tag, int eventType)
    {
        if (type == RiseSdk.AdEventType.FREE_REWARD && id == rewardSlot)
        {
            RiseSdkListener.OnAdEvent -= OnAdEvent;
            rewardAdCallback(true);
        }
    }
}
