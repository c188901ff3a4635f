/*
 * Plays each job the way a player would, through the Play helpers: it taps, drags the basket,
 * presses named buttons or waits, then reads the labels and open panels the screen lists and the
 * prefs the scripts saved. Play rebuilds the scene for every test on a prefs file it has just
 * deleted. Calling Restart inside a test carries state across only through that file. Console
 * output is captured in output, so tests can also check what the stubbed services such as Social,
 * the store and the ads print.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job, as a player does it.
/// </summary>
public class JobTests : Play
{
	[Fact]
	public void StartShowsTheSavedTotals ()
	{
		// These go into the in-memory prefs. Host.Quit followed by Restart then acts as closing
		// and relaunching the app, so the new scene has to show them as read back.
		PlayerPrefs.SetInt ("device_left", 40);
		PlayerPrefs.SetInt ("bestScore", 12);
		PlayerPrefs.SetInt ("maxPerfect", 4);
		PlayerPrefs.SetInt ("missions_5", 1);
		PlayerPrefs.SetInt ("lastPick", 5);
		Host.Quit ();
		Restart ();
		Assert.Equal ("40", Text ("stars"));
		Assert.Equal ("Best : 12", Text ("best-menu"));
		Assert.Equal ("最大完美 : 4", Text ("max-perfect-menu"));
		// One mission set here reads as 2 finished, one more than the missions saved in this test.
		Assert.Equal ("2 / 35", Text ("missions"));
		// Skins gathers the skin set of every ball, so every ball must show the saved pick 5 and
		// hide the default skin 0.
		Assert.All (Skins, s => Assert.True (s.AllSkins [5].activeSelf && !s.AllSkins [0].activeSelf));
	}

	[Fact]
	public void ARoundScoresACaughtBallAndEndsOnAMissedOne ()
	{
		// Tap waits one second and then touches the screen at x 540, y 300.
		Tap ();
		Assert.Equal ("等级1", Text ("level"));
		// Follow(true) keeps dragging the basket to the ball's screen x until the ball has scored.
		// One catch reads 2 here.
		Follow (true);
		Assert.Equal ("2", Text ("score"));
		// Follow(false) drags the basket to the far side so the ball lands. The end panel's
		// animator then holds popEnd, and the end score must equal the saved bestScore.
		Follow (false);
		Assert.Equal ("popEnd", game.score.panelEnd.state);
		Assert.True (Open ("best"));
		Assert.Equal (int.Parse (Text ("score-end")), PlayerPrefs.GetInt ("bestScore"));
		Assert.Equal (1, PlayerPrefs.GetInt ("countLaunch"));
	}

	[Fact]
	public void StarsModeAddsCaughtStars ()
	{
		// The stars button starts a round whose catches count as stars. These are shown in the
		// stars label and saved as device_left.
		Press ("stars");
		Follow (true);
		Assert.Equal ("2", Text ("stars"));
		Assert.Equal (2, PlayerPrefs.GetInt ("device_left"));
	}

	[Fact]
	public void ContinueResumesOnceAtTheLevelReached ()
	{
		// With ground and basket inactive, Physics.Step skips their colliders. Balls then fall
		// past, neither caught nor landing, until the level label reaches 等级2.
		var ground = GameObject.Find ("ground");
		ground.SetActive (false);
		game.basket.gameObject.SetActive (false);
		Tap ();
		Until (() => Text ("level") == "等级2");
		ground.SetActive (true);
		game.basket.gameObject.SetActive (true);
		// The first miss after turning them back on offers continue. Pressing it resumes at level
		// 2, and the next miss goes straight to the end panel with no second offer.
		Follow (false);
		Assert.True (Open ("continue"));
		Press ("continue");
		Assert.Equal ("等级2", Text ("level"));
		Follow (false);
		Assert.Equal ("popEnd", game.score.panelEnd.state);
		Assert.False (Open ("continue"));
		Assert.True (Open ("retry"));
	}

	[Fact]
	public void RetryResetsTheRound ()
	{
		Tap ();
		Follow (true);
		Follow (false);
		// Six seconds lets the continue offer run out, so retry is on screen for Press.
		Wait (6);
		Press ("retry");
		Assert.Equal ("0", Text ("score"));
		Assert.False (Open ("best"));
		// Retry clears the score and best label, and the end panel's animator switches to
		// startRetro. A second launch raises countLaunch to 2.
		Assert.Equal ("startRetro", game.score.panelEnd.state);
		Tap ();
		Follow (false);
		Assert.Equal (2, PlayerPrefs.GetInt ("countLaunch"));
	}

	[Fact]
	public void AMissionUnlocksAndPopsItsSkin ()
	{
		// Five rounds, each lost to the first ball, finish the mission that unlocks skin 24. The
		// new-skin popup opens for it.
		for (int round = 0; round < 5; round++) {
			Tap ();
			Follow (false);
			Wait (6);
			Press ("retry");
		}
		Assert.True (Open ("new-skin"));
		Assert.True (game.score.allBalls [24].enabled);
		// The count reads as in the first test: one finished mission on a fresh save shows 2 / 35.
		Assert.Equal ("2 / 35", Text ("missions"));
		Press ("equip");
		Assert.False (Open ("new-skin"));
		Assert.Equal (24, PlayerPrefs.GetInt ("lastPick"));
		Assert.All (Skins, s => Assert.True (s.AllSkins [24].activeSelf));
	}

	[Fact]
	public void SkinsAreSelectedShownLockedOrBought ()
	{
		Press ("skins");
		Assert.True (Open ("skins"));
		// The second argument picks which of the buttons named skin is pressed. Skin 10 is locked,
		// so a mission popup appears and the pick stays 0.
		Press ("skin", 10);
		Assert.True (Open ("mission"));
		Assert.Equal ("Score 50", Text ("mission-goal"));
		Assert.Equal ("0 / 50", Text ("mission-progress"));
		Assert.Equal (0, PlayerPrefs.GetInt ("lastPick"));
		Press ("mission-close");
		// With 100 stars, skin 3 is bought and the label drops to 0, so it costs them all. It is
		// then picked and shown on every ball. Pressing skin 0 afterwards swaps back without a
		// charge.
		game.stars.MyStars = 100;
		Press ("skin", 3);
		Assert.Equal ("0", Text ("stars"));
		Assert.Equal (3, PlayerPrefs.GetInt ("lastPick"));
		Assert.All (Skins, s => Assert.True (s.AllSkins [3].activeSelf && !s.AllSkins [0].activeSelf));
		Press ("skin", 0);
		Assert.All (Skins, s => Assert.True (s.AllSkins [0].activeSelf && !s.AllSkins [3].activeSelf));
		Press ("skins-close");
		Assert.False (Open ("skins"));
	}

	[Fact]
	public void TheCalendarRewardsTheFirstDayThenTheNext ()
	{
		// Both waits run with Host paused. The calendar is still closed after 1190 seconds, is
		// open after 1210 with day-1 marked, and finishes mission 28.
		Wait (1190, true);
		Assert.False (Open ("calendar"));
		Wait (20, true);
		Assert.True (Open ("calendar"));
		Assert.True (game.missions.missionsFinish [28]);
		Assert.NotNull (GameObject.Find ("day-1"));
		Press ("calendar-close");
		Assert.False (Open ("calendar"));
		// A further paused day reopens it with day-2 marked in place of day-1 and finishes mission
		// 29.
		Wait (86400, true);
		Assert.True (Open ("calendar"));
		Assert.True (game.missions.missionsFinish [29]);
		Assert.Null (GameObject.Find ("day-1"));
		Assert.NotNull (GameObject.Find ("day-2"));
	}

	[Fact]
	public void TheGiftCountsDownThenPlaysAVideoForStars ()
	{
		Wait (1);
		// After one second the gift timer shows 00:01:29, so it counts down from 90 seconds. A
		// press before then adds nothing.
		Assert.Equal ("00:01:29", Text ("gift-timer"));
		Press ("gift");
		Assert.Equal ("0", Text ("stars"));
		Wait (90);
		Assert.Null (Text ("gift-timer"));
		Press ("gift");
		Assert.Equal ("25", Text ("stars"));
		// Once claimed, the next gift is stored as a DateTime in binary form about 20 minutes past
		// the unbiased clock's now. An immediate third press therefore adds nothing.
		var due = DateTime.FromBinary (long.Parse (PlayerPrefs.GetString ("timeReward")));
		Assert.InRange ((due - UnbiasedTime.Instance.Now ()).TotalMinutes, 19.9, 20);
		Press ("gift");
		Assert.Equal ("25", Text ("stars"));
	}

	[Fact]
	public void PurchasesAreUnpaidUnlessApproved ()
	{
		Press ("no-ads");
		Assert.Contains ("Store: no_ads unpaid", output.ToString ());
		Assert.NotNull (GameObject.Find ("remove_ads"));
		// A purchase counts only after Approve for that product and GameScene.appId. Approving
		// stars_25 for another app id gets Invalid receipt and leaves the stars at 25.
		UnityEngine.Purchasing.UnityPurchasing.Approve ("no_ads", GameScene.appId);
		Press ("no-ads");
		Assert.Equal (1, PlayerPrefs.GetInt ("noads"));
		Assert.Null (GameObject.Find ("remove_ads"));
		Assert.Contains ("AdinCube: banner hidden", output.ToString ());
		Press ("buy-stars");
		Assert.Equal ("0", Text ("stars"));
		UnityEngine.Purchasing.UnityPurchasing.Approve ("stars_25", GameScene.appId);
		Press ("buy-stars");
		Assert.Equal ("25", Text ("stars"));
		UnityEngine.Purchasing.UnityPurchasing.Approve ("stars_25", "com.example.other");
		Press ("buy-stars");
		Assert.Equal ("25", Text ("stars"));
		Assert.Contains ("Invalid receipt", output.ToString ());
		Press ("restore");
		Assert.Contains ("RestorePurchases FAIL. Not supported on this platform", output.ToString ());
	}

	[Fact]
	public void SettingsOpenAndClose ()
	{
		Press ("settings");
		Assert.True (Open ("settings"));
		Press ("settings-close");
		Assert.False (Open ("settings"));
	}

	[Fact]
	public void ANewBestIsReportedAndTheLeaderboardShowsIt ()
	{
		Tap ();
		Follow (true);
		Follow (false);
		string best = Text ("score-end");
		// The Social stub prints each reported score and keeps the last one per board, which its
		// leaderboard view then lists.
		Assert.Contains ("Social: score " + best + " reported to YOUR_LEADERBOARD_ID", output.ToString ());
		Press ("leaderboard");
		Assert.Contains ("Social: leaderboard YOUR_LEADERBOARD_ID " + best, output.ToString ());
	}

	[Fact]
	public void TheBackKeyQuitsAndSaves ()
	{
		game.stars.MyStars = 5;
		// Host.Back quits, and PayManager logs its exit. After Restart the stars set just before
		// quitting are still shown.
		Host.Back ();
		Assert.True (Host.quit);
		Assert.Contains ("PayManager: exit", output.ToString ());
		Restart ();
		Assert.Equal ("5", Text ("stars"));
	}
}
