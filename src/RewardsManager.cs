/*
 * A lazily created singleton that turns Reward entries from RewardsData into RewardInfo and grants
 * rewards. A RewardInfo pairs a reward with the template looked up by its type. Granting adds the
 * multiplied count to GameDataInfo. Update rewards are read as a pair that starts at a stored,
 * rotating index, and daily login rewards are read by 1-based day.
 */
using UnityEngine;
/// <summary>
/// 获取和发放奖励
/// 
/// </summary>
public class RewardsManager {
	private static RewardsManager _instance;
	public static RewardsManager Instance {
		get {
			if(_instance == null) {
				_instance = new RewardsManager();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Reads two consecutive entries in a cycle and returns the index of the second, so the next
	/// pair starts with it. For example, with 3 rewards and a stored index of 5, the first entry is
	/// 5%3=2, the second is (2+1)%3=0, and the method returns 0.
	/// </summary>
	public int GetUpdateRewardInfo(ref RewardInfo one, ref RewardInfo two) {
		UpdateReward updateReward = RewardsData.updateReward;
		int index = GameDataInfo.Instance.UpdateRewardIndex;
		index %= updateReward.rewards.Length;
		GetRewardInfo(updateReward.rewards[index], ref one);
		
		index = (index + 1) % updateReward.rewards.Length;
		GetRewardInfo(updateReward.rewards[index], ref two);
		return index;
	}
	
	/// <summary>
	/// 获取每日登陆奖励信息 默认没有的都返回空
	/// </summary>
	/// <returns>奖励信息.</returns>
	/// <param name="dayId">第几天</param>
	public RewardInfo GetDailyLandingAwardByID(int dayId) {
		DailyLandingAwards dailyLandingAwards = RewardsData.dailyLandingAwards;
		RewardInfo info = new RewardInfo();
		// Days are 1-based, so day 1 maps to rewards[0]. A day out of range gets a RewardInfo with
		// no reward or template set.
		if (dayId <= 0 || dayId > dailyLandingAwards.rewards.Length) 
			return info;

		GetRewardInfo(dailyLandingAwards.rewards[dayId-1], ref info);

		return info;
	}

	/// <summary>
	/// 获取奖励信息
	/// </summary>
	/// <returns>The reward info.</returns>
	/// <param name="reward">Reward.</param>
	public RewardInfo GetRewardInfo(Reward reward) {
		RewardInfo info = new RewardInfo();
		GetRewardInfo(reward, ref info);
		return info;
	}

	private void GetRewardInfo(Reward reward, ref RewardInfo info) {
		info.reward = reward;
		// The template is indexed by the reward's rewardType, so every type used in the data needs
		// an entry.
		info.template = RewardsData.rewardTemplates[reward.rewardType];
	}

	/// <summary>
	/// 领取奖励并且加载奖励
	/// </summary>
	/// <param name="reward">奖励信息.</param>
	/// <param name="multiple">几倍的.</param>
	public void GetReward(Reward reward, int multiple = 1) {
		if(reward == null)
			return;

						// The multiple scales the count, so 3 coins at multiple 2 add 6. Types not
						// listed in the switch grant nothing.
						int num = reward.number * multiple;
						switch (reward.rewardType) {
						case RewardType.GoldBox:
							GameDataInfo.Instance.IncreaseUpgradeAmount(PropType.goldChest,num);
							break;
						case RewardType.SliverBox:
							GameDataInfo.Instance.IncreaseUpgradeAmount(PropType.sliverChest,num);
							break;
						case RewardType.HeadSprint:
							GameDataInfo.Instance.IncreaseUpgradeAmount(PropType.headsprint,num);
							break;
						case RewardType.ScoreBooster:
							GameDataInfo.Instance.IncreaseUpgradeAmount(PropType.scorebooster,num);
							break;
						case RewardType.Coins:
							GameDataInfo.Instance.amountOfCoins += num;
							break;
						case RewardType.Keys:
							GameDataInfo.Instance.amountOfKeys += num;
							break;
			}
	}

	/// <summary>
	/// 领取几个奖励
	/// </summary>
	/// <param name="rewards">奖励数组.</param>
	/// <param name="multiple">几倍.</param>
	public void GetRewards(Reward[] rewards, int multiple = 1) {
		// The array itself must not be null, but null entries are skipped by GetReward.
		for (int i = 0, imax = rewards.Length; i < imax; i++) {
			GetReward(rewards[i], multiple);
		}
	}
}
