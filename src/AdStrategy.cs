using UnityEngine;

public class AdStrategy
{
    private static AdStrategy _instance;
    public static AdStrategy Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdStrategy();
            }
            return _instance;
        }
    }

    private const string PasslevelTag = "passlevel";
    // At most one interstitial per interval, in seconds.
    private const float Interval = 60f;
    private float lastShowTime = -Interval;

    public bool Check()
    {
        return Time.time - lastShowTime >= Interval;
    }

    public void ShowPasslevelAd()
    {
        if (RiseSdk.Instance.HasInterstitial(PasslevelTag))
        {
            RiseSdk.Instance.ShowAd(PasslevelTag);
            lastShowTime = Time.time;
        }
    }

    // The native ad sits at 40% of the screen height, over the result cells.
    public void ShowNativeAd(bool value)
    {
        if (value)
        {
            RiseSdk.Instance.ShowNativeAd(GameDataInfo.Instance.nativeTag, 40);
        }
        else
        {
            CloseNativeAd();
        }
    }

    public void CloseNativeAd()
    {
        RiseSdk.Instance.CloseNativeAd(GameDataInfo.Instance.nativeTag);
    }
}
