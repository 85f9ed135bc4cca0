using System.Collections;

public static class CheckSubscription
{
    private static bool? active;

    // The remote config turns the subscription offer on with "subscription": true; read once.
    public static bool isSubscriptionActive
    {
        get
        {
            if (active == null)
            {
                Hashtable config = MiniJSON.jsonDecode(RiseSdk.Instance.GetExtraData()) as Hashtable;
                active = config != null && config["subscription"] is bool && (bool)config["subscription"];
            }
            return active.Value;
        }
    }
}
