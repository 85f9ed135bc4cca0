/*
 * Declares the reward records and loads reward lists and per-type display templates from JSON
 * under Resources/Data through Utils.LoadData. Each loader replaces its static field.
 * LoadUpdateReward also reports whether any update reward exists. LoadRewardTemplates rebuilds the
 * lookup by reward type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum RewardType { Coins, Keys, GoldBox, SliverBox, HeadSprint, ScoreBooster }

public enum PropType { goldChest, sliverChest, headsprint, scorebooster }

[Serializable]
public class Reward
{
    public RewardType rewardType;
    public int number;
}

/// <summary>
/// Pairs a reward with the template that describes its icon and color.
/// </summary>
public struct RewardInfo
{
    public Reward reward;
    public RewardTemplate template;
}

[Serializable]
public class RewardTemplate
{
    public RewardType rewardType;
    public string icon;
    public Color color;
}

public class UpdateReward
{
    public Reward[] rewards;
}

public class DailyLandingAwards
{
    public Reward[] rewards;
}

public class ReturnReward
{
    public Reward[] rewards;
}

public static class RewardsData
{
    public static UpdateReward updateReward;
    public static DailyLandingAwards dailyLandingAwards;
    public static ReturnReward returnReward;
    public static Dictionary<RewardType, RewardTemplate> rewardTemplates = new Dictionary<RewardType, RewardTemplate>();

    /// <summary>
    /// A wrapper for the templates file, since JsonUtility reads an object at the top level, not a
    /// bare array.
    /// </summary>
    class RewardTemplates
    {
        public RewardTemplate[] templates;
    }

    public static bool LoadUpdateReward()
    {
        updateReward = Utils.LoadData<UpdateReward>("UpdateReward");
        // False when the file is missing, has no rewards array, or the array is empty.
        return updateReward != null && updateReward.rewards != null && updateReward.rewards.Length > 0;
    }

    public static void LoadReturnReward()
    {
        returnReward = Utils.LoadData<ReturnReward>("ReturnReward");
    }

    public static void LoadDailyLandingAwards()
    {
        dailyLandingAwards = Utils.LoadData<DailyLandingAwards>("DailyLandingAwards");
    }

    public static void LoadRewardTemplates()
    {
        // The old templates are dropped first. If the file is missing, LoadData gives null and
        // reading its templates throws, leaving the lookup empty.
        rewardTemplates.Clear();
        foreach (RewardTemplate t in Utils.LoadData<RewardTemplates>("RewardTemplates").templates)
        {
            // Two templates of the same type: the later one in the file wins.
            rewardTemplates[t.rewardType] = t;
        }
    }
}
