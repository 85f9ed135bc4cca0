/*
 * On click, shows a rewarded video with id 0 when online and one is loaded, else opens
 * Videoloading or NoNetworkPopup.
 */
using System;
using UnityEngine;

public class WatchFreeViewPopup : UIBaseScreen
{
    private static Action<bool> OnRewardAdCallback;
    public void OnFreeViewClick()
    {
        if (UIScreenController.Instance.CheckNetwork())
        {
            if (RiseSdk.Instance.HasRewardAd(GameDataInfo.Instance.videoTag))
            {
                // The assignment also stores the delegate in Game.Instance.rewardAdCallback, since
                // an assignment expression yields the assigned value.
                Game.Instance.showRewardAd(0, Game.Instance.rewardAdCallback = delegate(bool success)
                {
                    if (success)
                    {
                    }
                }, null);
            }
            else
            {
                UIScreenController.Instance.PushPopup("Videoloading");
            }
        }
        else
        {
            UIScreenController.Instance.PushPopup("NoNetworkPopup");
        }
    }
}
