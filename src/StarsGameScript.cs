using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
#if UNITY_ANDROID && UNITY_2017 || UNITY_ANDROID && UNITY_2018
using UnityEngine.Advertisements;
#endif

using Facebook.Unity;

using System;
public class StarsGameScript : MonoBehaviour {

	System.DateTime timeReward;
    int valueReward;

	public Text timerGift;
	public Image imageGiftGrey;
	public Image imageGiftYellow;
	public Button buttonGift;

    public Color[] colors;

    void Awake(){

		if (PlayerPrefs.GetInt ("firstTimeGift", 0) == 0) {
			PlayerPrefs.SetInt ("firstTimeGift", 1);
			NewTimer ();
		}

		imageGiftGrey.enabled = true;
		imageGiftYellow.enabled = false;
		buttonGift.enabled = false;

    }

    // Use this for initialization
    void Start () 
	{
		LastVisit();
	}

	void OnApplicationPause(bool pauseStatus)
	{

		if (!pauseStatus) {

			timeReward = ReadTimestamp ("timeReward", UnbiasedTime.Instance.Now ());

			System.TimeSpan unbiasedRemaining = UnbiasedTime.Instance.Now () - timeReward;

			if (unbiasedRemaining.TotalSeconds > 60) {

			}

		}

	}

	public void ResetTimer(){

		imageGiftGrey.enabled = true;
		imageGiftYellow.enabled = false;
		buttonGift.enabled = false;

		PlayerPrefs.DeleteKey ("timeReward");

		if (PlayerPrefs.GetInt ("secondStars", 0) == 0) {

			PlayerPrefs.SetInt ("secondStars", 1);

			timeReward = ReadTimestamp ("timeReward", UnbiasedTime.Instance.Now ().AddMinutes (20));

		} else {

			timeReward = ReadTimestamp ("timeReward", UnbiasedTime.Instance.Now ().AddHours (6));
		}

		WriteTimestamp ("timeReward", timeReward);

	}

	void OnApplicationQuit()
	{
	}

	public void StopInvokeTimer(){

		CancelInvoke ("LastVisit");

	}

	void NewTimer(){

		PlayerPrefs.DeleteKey ("timeReward");

		timeReward = ReadTimestamp ("timeReward", UnbiasedTime.Instance.Now ().AddSeconds (90));

		WriteTimestamp ("timeReward", timeReward);

	}

	public void LastVisit()
	{

		timeReward = ReadTimestamp ("timeReward", UnbiasedTime.Instance.Now());

		System.TimeSpan unbiasedRemaining = UnbiasedTime.Instance.Now() - timeReward;

		if (unbiasedRemaining.TotalSeconds < 0) {
			
			FormatToTime (unbiasedRemaining);

		} else {

			timerGift.text = string.Empty;

			imageGiftGrey.enabled = false;
			imageGiftYellow.enabled = true;
			buttonGift.enabled = true;

		}

	}

	System.DateTime ReadTimestamp(string key, DateTime defaultValue)
    {
        long stamp = Convert.ToInt64(PlayerPrefs.GetString(key, "0"));
        if (stamp == 0)
        {
            return defaultValue;
        } else {

            return DateTime.FromBinary(stamp);
        }
        
    }

    void WriteTimestamp(string key,DateTime time)
    {
        PlayerPrefs.SetString(key, time.ToBinary().ToString());
    }

    void FormatToTime(System.TimeSpan unbiasedRemaining) {
		//add zero if less than 10		

		double hours = unbiasedRemaining.Hours * -1;
		double min = unbiasedRemaining.Minutes * -1;
		double sec = unbiasedRemaining.Seconds * -1;

		timerGift.text = string.Empty;
		if (hours < 10)
			timerGift.text += "0" + hours + ":";
		else
			timerGift.text += hours + ":";

		if (min < 10)
			timerGift.text += "0" + min + ":";
		else
			timerGift.text += min + ":";

		if (sec < 10)
			timerGift.text += "0" + sec;
		else
			timerGift.text += sec;
		
		Invoke ("LastVisit", 1f);
    }
}
