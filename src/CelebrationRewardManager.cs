using System.Collections.Generic;

public enum CelebrationRewardOrigin
{
    CharacterUnlock,
    CharacterPurchase
}

public enum CelebrationRewardType
{
    character,
    theme
}

public class CelebrationReward
{
    public CelebrationRewardOrigin CelebrationRewardOrigin;
    public CelebrationRewardType rewardType;
    public Characters.CharacterType characterType;
    public int characterThemeIndex;
}

// The rewards waiting for their celebration popup.
public static class CelebrationRewardManager
{
    static List<CelebrationReward> rewards = new List<CelebrationReward>();

    public static bool canShowMultipleQueuedCelebrations;

    public static int rewardsToUnlockCount
    {
        get { return rewards.Count; }
    }

    // first puts the reward at the head of the queue.
    public static void AddRewardToUnlock(CelebrationReward reward, bool first)
    {
        rewards.Insert(first ? 0 : rewards.Count, reward);
    }

    public static CelebrationReward TakeNext()
    {
        CelebrationReward reward = rewards[0];
        rewards.RemoveAt(0);
        return reward;
    }
}
