/*
 * Listens for payment results from the RiseSdk listener and, on a successful payment, records a
 * subscription or ad removal in the game data and saves it.
 */
namespace Module
{
    public static class InAppManager
    {
        private const int SubscriptionBill = 13;
        private const int RemoveAdsBill = 14;

        public static void Init()
        {
            // Removing before adding lets Init run more than once without attaching a second
            // handler, which would handle each payment twice.
            RiseSdkListener.OnPaymentEvent -= OnPayment;
            RiseSdkListener.OnPaymentEvent += OnPayment;
        }

        private static void OnPayment(RiseSdk.PaymentResult result, int billId)
        {
            if (result != RiseSdk.PaymentResult.Success)
            {
                return;
            }
            if (billId == SubscriptionBill)
            {
                GameDataInfo.Instance.hasSubscribed = true;
            }
            else if (billId == RemoveAdsBill)
            {
                GameDataInfo.Instance.hasRemoveAds = true;
            }
            // Any successful payment is saved, whatever its bill id; a failed one returns before
            // this.
            GameDataInfo.Instance.Save();
        }
    }
}
