using UnityEngine;

public class CheckRewardAdOfIconColor : MonoBehaviour
{
    public UISprite icon;

    // With check set, the video icon is greyed while no reward video is loaded.
    public void RefreshColor(bool check)
    {
        icon.color = check && !RiseSdk.Instance.HasRewardAd(GameDataInfo.Instance.videoTag) ? Color.gray : Color.white;
    }
}
