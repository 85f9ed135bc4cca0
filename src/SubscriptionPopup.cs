/*
 * Toggles between buy and purchase buttons from the subscription state: Show reads the stored
 * hasSubscribed flag, while the SDK result handler, registered only while enabled, updates them
 * after CheckSubscriptionActive queries product 13. Pay requests product 13 only when
 * CheckSubscription reports the subscription active.
 */
using UnityEngine;

public class SubscriptionPopup : UIBaseScreen
{
	[SerializeField]
	GameObject restoreObj;
	[SerializeField]
	GameObject buyButton;
    [SerializeField]
    GameObject purchaseButton;

	void Awake()
	{
		restoreObj.SetActive(false);
	}
	void OnEnable()
	{
		// Remove then add so repeated enables leave one handler.
		RiseSdkListener.OnCheckSubscriptionResult -= OnCheckSubscriptionResult;
		RiseSdkListener.OnCheckSubscriptionResult += OnCheckSubscriptionResult;
	}

	void OnDisable()
	{
		RiseSdkListener.OnCheckSubscriptionResult -= OnCheckSubscriptionResult;
	}
    public override void Show()
    {
        base.Show();
        if (GameDataInfo.Instance.hasSubscribed)
        {
            buyButton.SetActive(false);
            purchaseButton.SetActive(true);
        }
        else
        {
            buyButton.SetActive(true);
            purchaseButton.SetActive(false);
        }
    }
	

	void OnRestoreFailure()
	{
	}
	void OnRestoreSuccess(int billId)
	{
	}

	void OnCheckSubscriptionResult(int billId, long remainSeconds)
	{

        // A positive remainder marks the player subscribed; zero or less shows buy again but
        // leaves hasSubscribed as it was.
        if (remainSeconds > 0)
        {
            buyButton.SetActive(false);
            purchaseButton.SetActive(true);
            GameDataInfo.Instance.hasSubscribed = true;
        }
        else
        {
            buyButton.SetActive(true);
            purchaseButton.SetActive(false);
        }
	}

    public void CheckSubscriptionActive()
    {
        RiseSdk.Instance.CheckSubscription(13);
    }

	public void Pay()
	{
        if (CheckSubscription.isSubscriptionActive)
        {
            RiseSdk.Instance.Pay(13);
        }
	}

}
