/*
 * After 3 seconds, compares Application.version with a "version" value in the SDK's extra data. No
 * network, missing data or a matching version destroys this object. A differing version sets
 * UpdateFromLastApp and shows the child. A later run that finds a matching version with the flag
 * set grants the update reward pair and clears the flag.
 */
using UnityEngine;
using System.Collections;

public class Version : MonoBehaviour {

	[SerializeField]
	private GameObject child;

	void Awake()
	{
		Invoke("Check", 3f);
		// The child starts hidden and is shown only when the versions differ.
		child.SetActive(false);
	}

	void Check()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			CancelUpdate();
		}
		else
		{
			CheckUpdate();
		}
	}

	void CancelUpdate()
	{
		Destroy(gameObject);
	}

	void CheckUpdate()
	{
		string extraData = RiseSdk.Instance.GetExtraData();
		Hashtable data = MiniJSON.jsonDecode(extraData) as Hashtable;
		if (string.IsNullOrEmpty(extraData) || data == null || !data.ContainsKey("version"))
		{
			CancelUpdate();
			return;
		}
		{
			Debug.Log(Application.version);
			Debug.Log(data["version"].ToString());
			if (Application.version.Equals(data["version"].ToString()))
			{
				//新版本奖励
				if (GameDataInfo.Instance.UpdateFromLastApp)
				{
					GetReward();
				}
				CancelUpdate();
			}
			else
			{
				// This flag marks that the next launch on a matching version should grant the
				// update reward.
				GameDataInfo.Instance.UpdateFromLastApp = true;
			    child.SetActive(true);	
			}
		}
		
	}

	void GetReward()
	{

		RewardInfo one = new RewardInfo();
		RewardInfo two = new RewardInfo();

		if (RewardsData.LoadUpdateReward())
		{
			// The stored index makes the next update pair start from the second reward of this
			// pair.
			int index = RewardsManager.Instance.GetUpdateRewardInfo(ref one, ref two);
			GameDataInfo.Instance.UpdateRewardIndex = index;

	        Reward[] rewards = {one.reward, two.reward };
	        FreeRewardManager.Instance.SetFreeRewardType(rewards, null);	
	        // The flag is cleared only when the update reward data loads, so a failed load leaves
	        // it set for a later run.
	        GameDataInfo.Instance.UpdateFromLastApp = false;
		}
		
	}


}
