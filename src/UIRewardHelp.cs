/*
 * A reward slot that keeps the last Reward it displayed. It sets the icon sprite and an "X n"
 * label colored by the template, then centers the icon and label as a pair one frame later.
 * GetReward grants the kept reward through RewardsManager, scaled by the multiple.
 */
using UnityEngine;
using System.Collections;

public class UIRewardHelp : MonoBehaviour {

	public UIReward uiReward;
	public int spacing;
	private Reward reward;

	public void RefreshUI(Reward reward) {
		if (reward == null)
			return;
		
		RewardInfo info = RewardsManager.Instance.GetRewardInfo(reward);
		RefreshUI(info);
	}
	
	public void RefreshUI(RewardInfo rewardInfo) {
		// Incomplete info returns before the reward is stored, so the slot keeps any earlier
		// reward and GetReward would grant that one.
		if (rewardInfo.reward == null || rewardInfo.template == null)
			return;
		
		reward = rewardInfo.reward;
		if (uiReward.Icon != null) {
			uiReward.Icon.spriteName = rewardInfo.template.icon;
		}
		
		if (uiReward.Number != null) {
			uiReward.Number.text = "X " + rewardInfo.reward.number;
			uiReward.Number.color = rewardInfo.template.color;
		}
		
		StartCoroutine(RefreshPosition());
	}

	IEnumerator RefreshPosition() {
		if (uiReward.Icon == null || uiReward.Number == null)
			yield break;
		
		uiReward.Icon.pivot = UIWidget.Pivot.Left;
		uiReward.Number.pivot = UIWidget.Pivot.Left;
		uiReward.Number.overflowMethod = UILabel.Overflow.ResizeFreely;
		
		// Waiting one frame lets the ResizeFreely label take its new width before it is measured.
		yield return null;
		
		// With an icon of 40, spacing of 10 and a label of 50, total is 100. The icon starts at
		// -50 and the label at 0, so the pair spans -50 to 50. Integer division drops the odd
		// half.
		int total = uiReward.Icon.width + spacing + uiReward.Number.width;
		uiReward.Icon.transform.localPosition = new Vector3(-total / 2, 0, 0);
		uiReward.Number.transform.localPosition = new Vector3(total / 2 - uiReward.Number.width, 0, 0);
	}


	/// <summary>
	/// 领取奖励
	/// </summary>
	/// <param name="multiple">Multiple.</param>
	public void GetReward(int multiple = 1) {
		if(reward == null)
			return;
		
		RewardsManager.Instance.GetReward(reward, multiple);
	}
}
