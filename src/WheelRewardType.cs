/// <summary>
/// Reward kinds, in the same order as RewardType's six values.
/// </summary>
public enum WheelRewardType { Coins, Keys, GoldBox, SliverBox, HeadSprint, ScoreBooster }
