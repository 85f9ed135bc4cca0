/*
 * Shows the return rewards, loaded once on Awake, in the reward slots and grants them at single or
 * double value. The double path plays a reward video, and OnFreeReward grants double and closes
 * the popup when the matching SDK ad event arrives.
 */
using UnityEngine;

public class ReturnRewardPopup : UIBaseScreen {
	public UIRewardHelp[] uiRewardHelps;
	void Awake() {
		RewardsData.LoadReturnReward();
	}
	void OnEnable() {
		// Removing the handler before adding it keeps it subscribed only once.
		RiseSdkListener.OnAdEvent -= OnFreeReward;
		RiseSdkListener.OnAdEvent += OnFreeReward;
	}
	void OnDisable() {
		RiseSdkListener.OnAdEvent -= OnFreeReward;
	}

	void OnFreeReward(RiseSdk.AdEventType type, int id, string tag, int eventType) {
		// Only a ShowVideo event with id 19, the id passed to ShowRewardAd in OnClickDouBleGet,
		// grants the doubled reward.
		if (type == RiseSdk.AdEventType.ShowVideo && id == 19) {
			GetReward(2);
			UIScreenController.Instance.ClosePopup();
		}
	}




	public override void Init ()
	{
		// Slot i shows returnReward.rewards[i], so the rewards array needs at least as many
		// entries as there are slots.
		for (int i=0; i<uiRewardHelps.Length; i++) {
			Reward reward = RewardsData.returnReward.rewards[i];
			uiRewardHelps[i].RefreshUI(reward);
		}
		base.Init ();
	}
	public void GetReward(int ratioNum) {
		for (int i=0; i< uiRewardHelps.Length; i++) {
			uiRewardHelps[i].GetReward(ratioNum);
		}
	}
	
	public void OnClickGetReward() {
		GetReward(1);
		UIScreenController.Instance.ClosePopup();
	}
	public void OnClickDouBleGet() {
		if(UIScreenController.Instance.CheckNetwork()) {
			if(RiseSdk.Instance.HasRewardAd(GameDataInfo.Instance.videoTag)) {
				RiseSdk.Instance.ShowRewardAd(GameDataInfo.Instance.videoTag,19);
			}
			else {
				UIScreenController.Instance.PushPopup("Videoloading");
			}
		}
		else {
			UIScreenController.Instance.PushPopup("NoNetworkPopup");
		}
	}



}
