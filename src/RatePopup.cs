/*
 * Records that the player has rated, calls the SDK rating, then closes the popup.
 */
using UnityEngine;

public class RatePopup : UIBaseScreen
{
	public void GoodBtnOnClick() {
		GameDataInfo.Instance.hasRated = true;
		RiseSdk.Instance.Rate();
		UIScreenController.Instance.ClosePopup(null);
	}
}
