/*
 * A lazily created singleton, not a MonoBehaviour, so the Instance getter calls Awake itself to
 * load three cooldown deadlines. Each index 0 to 2 pairs a PlayerPrefsDict key with a UTC
 * deadline; a missing key defaults to now, so its cooldown is already over. SetFreeTime starts a
 * cooldown and saves it as text that Awake parses on the next creation.
 */
using System;
using UnityEngine;


	public class WatchFreeViewSystem
	{
		public static WatchFreeViewSystem Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new WatchFreeViewSystem();
					_instance.Awake();
				}
				return _instance;
			}
		}

		

		private static WatchFreeViewSystem _instance;	

        private string[] prefsKeys = new string[] { "GiftNextTimeStr", "CoinboxNextFreeTimeStr", "RestoreNextFreeTimeStr" };
		public DateTime[] NextFreeDTimes = new DateTime[3];

        

		void Awake()
		{
			NextFreeDTimes[0] = DateTime.Parse(NextFreeTimeStrs[0]);
			NextFreeDTimes[1] = DateTime.Parse(NextFreeTimeStrs[1]);
			NextFreeDTimes[2] = DateTime.Parse(NextFreeTimeStrs[2]);
		}

        /// <summary>
        /// 0，1，2
        /// </summary>
        /// <param name="id"></param>
		public void SetFreeTime(int id)
		{
			// The cooldown is 180 seconds, counted in UTC as the defaults and the countdown are.
			NextFreeDTimes[id] = DateTime.UtcNow.AddSeconds(180);
			// Saved with DateTime.ToString and read back with DateTime.Parse, both in the current
			// culture.
			PlayerPrefsDict.SetString(prefsKeys[id], NextFreeDTimes[id].ToString());
		}

		private string[] NextFreeTimeStrs
		{
			get
			{
				return new string[]{
					PlayerPrefsDict.GetString(prefsKeys[0], DateTime.UtcNow.ToString()),								
					PlayerPrefsDict.GetString(prefsKeys[1], DateTime.UtcNow.ToString()),
                    PlayerPrefsDict.GetString(prefsKeys[2], DateTime.UtcNow.ToString())
				};
			}

			set
			{
				PlayerPrefsDict.SetString(prefsKeys[0], value[0]); 
				PlayerPrefsDict.SetString(prefsKeys[1], value[1]); 

                PlayerPrefsDict.SetString(prefsKeys[2], value[2]);
			}
		}

		public string GetCoolingDownTime(int id)
		{
			TimeSpan ts = NextFreeDTimes[id] - DateTime.UtcNow;
			// Shows remaining minutes and seconds, e.g. 95 s left gives "01:35"; hours are
			// dropped.
			return string.Format ("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
		}

		public bool IsCoolingDownOver(int id)
		{
			// True only strictly after the deadline.
			if(DateTime.Compare(DateTime.UtcNow, NextFreeDTimes[id]) > 0)
			{
				return true;
			}				
			return false;			
		}
	}
