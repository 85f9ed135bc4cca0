/*
 * A lazily created singleton whose two entry points both grant rewards through RewardsManager,
 * queue the popup, and then call back.
 */
using System;

// Grants free rewards and shows them in the FreeRewardPopup.
public class FreeRewardManager
{
    private static FreeRewardManager _instance;
    public static FreeRewardManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FreeRewardManager();
            }
            return _instance;
        }
    }

    public void SetFreeRewardType(Reward[] rewards, Action onGranted)
    {
        RewardsManager.Instance.GetRewards(rewards);
        UIScreenController.Instance.QueuePopup("FreeRewardPopup");
        if (onGranted != null)
        {
            onGranted();
        }
    }

    /// <summary>
    /// Wraps one type and amount, such as 100 of a type, as a single Reward with no callback.
    /// </summary>
    public void SetFreeRewardType(RewardType type, int amount, bool a, bool b, object c, object d)
    {
        Reward reward = new Reward();
        reward.rewardType = type;
        reward.number = amount;
        SetFreeRewardType(new Reward[] { reward }, null);
    }
}
