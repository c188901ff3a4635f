using UnityEngine;
using System;
using System.Linq;

public class CalendarScript : MonoBehaviour
{
	public GameObject calendarGO;
	DateTime timeReward;
	public GameObject[] yellowBackground;
	public MissionsScript missionsScript;
	public StarsScript starsScript;
	/// <summary>
	/// On the first launch ever, the first reward is due 20 minutes from now.
	/// </summary>
	void Awake ()
	{
		// set Calendar
		if (PlayerPrefs.GetInt ("firstTime", 0) == 0) {
			PlayerPrefs.SetInt ("firstTime", 1);
			FirstTimer ();
		}
	}

	void Start ()
	{
		LastVisit ();
	}

	void OnApplicationPause (bool pauseStatus)
	{
		// core behavior when back to game
		if (!pauseStatus) {
			LastVisit ();
		} 
	}

	void OnApplicationQuit ()
	{		              
	}


	void FirstTimer ()
	{
		PlayerPrefs.DeleteKey ("timeCalendar");
		// The key was just deleted, so ReadTimestamp always returns the default here.
		timeReward = ReadTimestamp ("timeCalendar", UnbiasedTime.Instance.Now ().AddMinutes (20));
		WriteTimestamp ("timeCalendar", timeReward);
	}


	/// <summary>
	/// Schedules the next reward for the coming local midnight: at 14:30:15 this adds 9 h 29 min 45
	/// s. Hours come from DateTime.Now but are added to the unbiased clock.
	/// </summary>
	void NextTimer ()
	{
		PlayerPrefs.DeleteKey ("timeCalendar"); 
		int hoursLeft = (24 - DateTime.Now.Hour) - 1;
		int minutesLeft = (60 - DateTime.Now.Minute) - 1;
		int secondsLeft = 60 - DateTime.Now.Second;
		timeReward = ReadTimestamp ("timeCalendar", UnbiasedTime.Instance.Now ().AddHours (hoursLeft).AddMinutes (minutesLeft).AddSeconds (secondsLeft));
		WriteTimestamp ("timeCalendar", timeReward);
	}


	public void LastVisit ()
	{
		// With no stored time the default is now, giving zero remaining seconds and no reward.
		timeReward = ReadTimestamp ("timeCalendar", UnbiasedTime.Instance.Now ());
		// Calculate the unbiased remaining time
		TimeSpan unbiasedRemaining = UnbiasedTime.Instance.Now () - timeReward;
		print ("unbiasedRemaining.TotalSeconds " + unbiasedRemaining.TotalSeconds);
		if (unbiasedRemaining.TotalSeconds > 0) {
			RewardsCalendar ();
		
		}
	}

	void HideAllYellow ()
	{
		for (int i = 0; i < yellowBackground.Length; i++) {
			yellowBackground [i].SetActive (false);
		}
	}

	/// <summary>
	/// Grants the first unclaimed day of seven in order; day 7 also adds 300 stars. After all
	/// seven, the calendar is hidden, yet the timer is still rescheduled.
	/// </summary>
	void RewardsCalendar ()
	{
		calendarGO.SetActive (true);
		HideAllYellow ();
		if (PlayerPrefs.GetInt ("day1", 0) == 0) {
			missionsScript.RetentionReward (28);
			yellowBackground [0].SetActive (true);
			PlayerPrefs.SetInt ("day1", 1);
			print ("rewards 1");
		} else if (PlayerPrefs.GetInt ("day2", 0) == 0) {
			missionsScript.RetentionReward (29);
			yellowBackground [1].SetActive (true);
			PlayerPrefs.SetInt ("day2", 1);
			print ("rewards 2");
		} else if (PlayerPrefs.GetInt ("day3", 0) == 0) {
			missionsScript.RetentionReward (30);
			yellowBackground [2].SetActive (true);
			PlayerPrefs.SetInt ("day3", 1);
			print ("rewards 3");
		} else if (PlayerPrefs.GetInt ("day4", 0) == 0) {
			missionsScript.RetentionReward (31);
			yellowBackground [3].SetActive (true);
			PlayerPrefs.SetInt ("day4", 1);
			print ("rewards 4");
		} else if (PlayerPrefs.GetInt ("day5", 0) == 0) {
			missionsScript.RetentionReward (32);
			yellowBackground [4].SetActive (true);
			PlayerPrefs.SetInt ("day5", 1);
			print ("rewards 5");
		} else if (PlayerPrefs.GetInt ("day6", 0) == 0) {
			missionsScript.RetentionReward (33);
			yellowBackground [5].SetActive (true);
			PlayerPrefs.SetInt ("day6", 1);
			print ("rewards 6");
		} else if (PlayerPrefs.GetInt ("day7", 0) == 0) {
			missionsScript.RetentionReward (34);
			yellowBackground [6].SetActive (true);

			PlayerPrefs.SetInt ("day7", 1);
			starsScript.MyStars += 300;
			print ("rewards 7");
		} else { // all days rewarded
			calendarGO.SetActive (false);
		}
		NextTimer ();
	}

	public void CloseCalendar ()
	{
		calendarGO.SetActive (false);
	}

	#region NoPause 

	/// <summary>
	/// Reads a <c>DateTime</c> value from player preferences.
	/// </summary>
	/// <returns>The <c>DateTime</c> stored in player preferences, or <c>defaultValue</c> if no date is stored.</returns>
	/// <param name="key">The key used to identify the stored value.</param>
	/// <param name="defaultValue">The value to return if no date is stored in player preferences.</param>
	DateTime ReadTimestamp (string key, DateTime defaultValue)
	{
		// Missing keys read as "0" and return the default; stored values are DateTime.ToBinary
		// output.
		Int64 stamp = System.Convert.ToInt64 (PlayerPrefs.GetString (key, "0"));

		if (stamp == 0L) {
			return defaultValue;
		}
		
		return DateTime.FromBinary (stamp);
	}

	/// <summary>
	/// Writes a <c>DateTime</c> value to player preferences.
	/// </summary>
	/// <param name="key">The key under which the value should be stored.</param>
	/// <param name="time">The time value to store in player preferences.</param>
	void WriteTimestamp (string key, DateTime time)
	{
		PlayerPrefs.SetString (key, time.ToBinary ().ToString ());
	}
	#endregion
}
