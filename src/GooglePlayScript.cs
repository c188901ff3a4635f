/*
 * Signs into the platform social service at start unless a stored flag records an earlier failed
 * sign-in, and reports scores to a leaderboard.
 */
using UnityEngine;
using System;

public class GooglePlayScript : MonoBehaviour
{

	private static Action<bool> _Callback;

	// Use this for initialization
	void Start ()
	{
		if (PlayerPrefs.GetInt ("googleplayc", 1) == 1) {
			Social.localUser.Authenticate ((bool success) => {
				if (!success)
					PlayerPrefs.SetInt ("googleplayc", 0);
			});

		}
	}

	public void ShowScore ()
	{
		Social.ShowLeaderboardUI ();
	}

	public static void SubmitScore (int score)
	{
		Social.ReportScore (score, GPGSIds.leaderboard_score, (bool success) => {
		});
	}

}
