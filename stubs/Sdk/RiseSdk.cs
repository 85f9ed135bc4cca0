// Stand-in for the RiseSdk ads/billing/remote-config SDK: plays no ad, takes no payment.
using System;
using System.Collections.Generic;
using UnityEngine;

public class RiseSdk
{
    public enum AdEventType { ShowVideo, ON_VIDEO_FINISH, FREE_REWARD }
    public enum PaymentResult { Success, Failed }

    public static RiseSdk Instance = new RiseSdk();

    // Settings a host or test may change, and what the game asked for.
    public bool RewardAdLoaded = true;
    public bool NativeAdLoaded = true;
    public string ExtraData = "";
    public bool PayForTest;
    public List<string> TrackedEvents = new List<string>();
    public List<int> ShownRewardAds = new List<int>();
    public int InterstitialsShown;
    public bool NativeAdShowing;
    public int RateCount;
    public List<int> PayRequests = new List<int>();

    public void Init() => Debug.Log("RiseSdk: init");

    public void TrackEvent(string category, string keyValueData)
    {
        TrackedEvents.Add(category);
        Debug.Log("RiseSdk: track " + category + " " + keyValueData);
    }

    public bool HasRewardAd(string tag) => RewardAdLoaded;

    // A watched video: shown, finished, rewarded.
    public void ShowRewardAd(string tag, int id)
    {
        if (!RewardAdLoaded)
            return;
        ShownRewardAds.Add(id);
        RiseSdkListener.Ad(AdEventType.ShowVideo, id, tag);
        RiseSdkListener.Ad(AdEventType.ON_VIDEO_FINISH, id, tag);
        RiseSdkListener.Ad(AdEventType.FREE_REWARD, id, tag);
    }

    public bool HasNativeAd(string tag) => NativeAdLoaded;

    public void ShowNativeAd(string tag, int yPercent) => NativeAdShowing = NativeAdLoaded;

    public void CloseNativeAd(string tag) => NativeAdShowing = false;

    public bool HasInterstitial(string tag) => true;

    public void ShowAd(string tag)
    {
        InterstitialsShown++;
    }

    public void Rate() => RateCount++;

    // Billing answers unpaid unless a test asked for a paid answer.
    public void Pay(int billId)
    {
        PayRequests.Add(billId);
        RiseSdkListener.Paid(PayForTest ? PaymentResult.Success : PaymentResult.Failed, billId);
    }

    public void CheckSubscription(int billId) => RiseSdkListener.Subscription(billId, 0);

    public string GetExtraData() => ExtraData;

    // The host's call: the app came back to the foreground.
    public void OnResume() => RiseSdkListener.Resume();
}

public static class RiseSdkListener
{
    public static event Action<RiseSdk.AdEventType, int, string, int> OnAdEvent;
    public static event Action OnResumeAdEvent;
    public static event Action<RiseSdk.PaymentResult, int> OnPaymentEvent;
    public static event Action<int, long> OnCheckSubscriptionResult;

    internal static void Ad(RiseSdk.AdEventType type, int id, string tag) => OnAdEvent?.Invoke(type, id, tag, 0);

    internal static void Resume() => OnResumeAdEvent?.Invoke();

    internal static void Paid(RiseSdk.PaymentResult result, int billId) => OnPaymentEvent?.Invoke(result, billId);

    internal static void Subscription(int billId, long seconds) => OnCheckSubscriptionResult?.Invoke(billId, seconds);
}
