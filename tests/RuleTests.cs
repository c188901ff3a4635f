/*
 * Checks the rules under the jobs: score streaks, level steps, level colours, missions, calendar
 * and gift timing, labels by language and the continue offer, plus mistakes that must change
 * nothing. Some tests call the game's scripts directly, and one reads a private field by
 * reflection. Results come from the screen text and prefs, as in JobTests.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on, and the harmless mistakes the code checks for.
/// </summary>
public class RuleTests : Play
{
	/// <summary>
	/// int.Parse throws on a missing label, so callers check for null before the first score.
	/// </summary>
	int Score { get { return int.Parse (Text ("score")); } }

	[Fact]
	public void PerfectStreaksScoreMoreUpToTenAndCatchFireFromTheThird ()
	{
		var gains = new List<int> ();
		// Perfect catches gain 2, 3 and so on, capped at 10, and fire is on from the third. The
		// ten gains sum to 2+…+10 = 54, plus the capped 10, giving 64. The plain score then adds 1
		// to make 65 and puts the fire out.
		for (int i = 0; i < 10; i++) {
			int before = Text ("score") == null ? 0 : Score;
			game.score.Score (true, false);
			gains.Add (Score - before);
			Assert.Equal (i >= 2, BallScript.isFire);
		}
		Assert.Equal (new [] { 2, 3, 4, 5, 6, 7, 8, 9, 10, 10 }, gains);
		game.score.Score (false, false);
		Assert.Equal (65, Score);
		Assert.False (BallScript.isFire);
		// With the second argument true the points go to stars. The perfect gives 2 after the
		// streak was broken, and the plain score 1, for a total of 3.
		game.score.Score (true, true);
		game.score.Score (false, true);
		Assert.Equal ("3", Text ("stars"));
	}

	[Fact]
	public void LevelsRiseAfterTenBallsThenEveryTwentyWithABonus ()
	{
		// countBall is private, so it is read by reflection. With ground and basket inactive,
		// every ball falls through uncaught.
		var countBall = typeof (BallManagerScript).GetField ("countBall", BindingFlags.NonPublic | BindingFlags.Instance);
		GameObject.Find ("ground").SetActive (false);
		Tap ();
		game.basket.gameObject.SetActive (false);
		Until (() => Text ("level") == "等级2");
		Assert.Equal (20, countBall.GetValue (game.ballManager));
		Assert.Equal (game.ballManager.colorLevel [2], Camera.main.backgroundColor);
		Assert.Same (game.ballManager.allTextures [1], game.ballManager.ballonMaterial.mainTexture);
		Assert.Equal (1.35f, game.ballManager.ballRate, 3);
		// Until with 1 second runs at most 30 frames at the default 30 per second, so the score
		// bonus must appear right after the level changes.
		Until (() => Text ("score") == "20", 1);
		Until (() => Text ("level") == "等级3");
		Assert.Equal (40, countBall.GetValue (game.ballManager));
		Until (() => Text ("score") == "50", 1);
		// Levels 3 to 8 must come within 200 seconds, with ballRate falling from 1.35 to 0.55.
		Until (() => Text ("level") == "等级8", 200);
		Assert.Equal (0.55f, game.ballManager.ballRate, 3);
	}

	[Fact]
	public void ARandomLevelColourNeverRepeatsTheLastOne ()
	{
		var last = Camera.main.backgroundColor;
		for (int i = 0; i < 20; i++) {
			// Each call is compared with the colour just before it, not with all the earlier ones.
			game.ballManager.RandomColor ();
			Assert.NotEqual (last, Camera.main.backgroundColor);
			last = Camera.main.backgroundColor;
		}
	}

	[Fact]
	public void OneScoreFinishesSeveralMissions ()
	{
		// A score of 60 finishes missions 8 to 10 but not 11. The popup shows skin 10, the last
		// one unlocked, and the count of 4 is the fresh save's 1 plus these 3.
		game.missions.SetScore (60);
		Assert.Equal (new [] { true, true, true, false }, game.missions.missionsFinish.Skip (8).Take (4));
		Assert.Equal (1, PlayerPrefs.GetInt ("missions_10"));
		Assert.True (Open ("new-skin"));
		Assert.True (game.score.allBalls [10].enabled && !game.score.allBalls [9].enabled);
		Assert.Equal ("4 / 35", Text ("missions"));
	}

	[Fact]
	public void TheCalendarGivesSevenDaysInOrderThenHides ()
	{
		// Paused waits past the first-open threshold. Each paused day then shows only that day's
		// marker and finishes one more mission. Stars arrive only on day 7, as 300, and after
		// seven days the calendar stays shut.
		Wait (1201, true);
		for (int day = 1; day <= 7; day++) {
			Assert.True (Open ("calendar"));
			Assert.Equal (Enumerable.Range (1, 7).Select (d => d == day), Enumerable.Range (1, 7).Select (d => GameObject.Find ("day-" + d) != null));
			Assert.Equal (day + 1, game.missions.missionsFinish.Count (f => f));
			Assert.Equal (day == 7 ? "300" : "0", Text ("stars"));
			Wait (86400, true);
		}
		Assert.False (Open ("calendar"));
	}

	[Fact]
	public void TheNextCalendarRewardIsDueAtMidnight ()
	{
		Wait (1201, true);
		var due = DateTime.FromBinary (long.Parse (PlayerPrefs.GetString ("timeCalendar")));
		// The expected delay runs from now to tomorrow's local midnight. The stored due time, less
		// the unbiased now, must match it within 2 seconds.
		var expected = DateTime.Today.AddDays (1) - DateTime.Now;
		Assert.InRange ((due - UnbiasedTime.Instance.Now () - expected).TotalSeconds, -2, 2);
	}

	[Fact]
	public void AfterTheFirstGiftTheNextComesInSixHours ()
	{
		// Marking the first gift as taken makes the next claim schedule 6 hours ahead instead of
		// 20 minutes.
		PlayerPrefs.SetInt ("secondStars", 1);
		Wait (91);
		Press ("gift");
		var due = DateTime.FromBinary (long.Parse (PlayerPrefs.GetString ("timeReward")));
		Assert.InRange ((due - UnbiasedTime.Instance.Now ()).TotalHours, 5.99, 6);
	}

	[Fact]
	public void LabelsFollowTheLanguageAndFallBackToEnglish ()
	{
		try {
			// Application.systemLanguage reads LC_ALL first. French has its own label, while
			// German falls back to English. The finally clears LC_ALL so later tests see the
			// machine's locale.
			Environment.SetEnvironmentVariable ("LC_ALL", "fr_FR.UTF-8");
			Restart ();
			Assert.Equal ("Meilleur : 0", Text ("best-menu"));
			Environment.SetEnvironmentVariable ("LC_ALL", "de_DE.UTF-8");
			Restart ();
			Assert.Equal ("Best : 0", Text ("best-menu"));
		} finally {
			Environment.SetEnvironmentVariable ("LC_ALL", null);
		}
	}

	[Fact]
	public void TheContinueOfferRunsOut ()
	{
		Tap ();
		Follow (false);
		Assert.True (Open ("continue"));
		// Six seconds after a miss the offer closes and retry opens. A later continue press is
		// only logged as not on screen.
		Wait (6);
		Assert.False (Open ("continue"));
		Assert.True (Open ("retry"));
		Press ("continue");
		Assert.Contains ("button continue is not on screen", output.ToString ());
	}

	[Fact]
	public void HarmlessMistakesChangeNothing ()
	{
		// This touch has the extra flag set, and no ball is active three seconds later.
		Host.Touch (TouchPhase.Began, 540, 300, true);
		Wait (3);
		Assert.DoesNotContain (game.balls, b => b.gameObject.activeInHierarchy);
		Press ("skins");
		// Skin 2 with no stars neither picks it nor finishes its mission.
		Press ("skin", 2);
		Assert.Equal (0, PlayerPrefs.GetInt ("lastPick"));
		Assert.False (game.missions.missionsFinish [2]);
		game.purchaser.BuyConsumable ("gold_100");
		Assert.Contains ("BuyProductID: FAIL", output.ToString ());
		Wait (90);
		Press ("gift");
		Assert.Equal ("25", Text ("stars"));
		// A failed video leaves the 25 stars from the gift unchanged.
		GameObject.Find ("VIDEOREWARD").SendMessage ("VedioReward", "playFailed");
		Assert.Equal ("25", Text ("stars"));
	}
}
