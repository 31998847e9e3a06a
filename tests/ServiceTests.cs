/*
 * Checks sign-in, leaderboard, achievements, ads and push registration through what
 * PlayGamesPlatform.Instance records (Leaderboards, Achievements, Shown) and through the log and
 * analytics hits of the game. Host.Start points http_proxy at a closed port, so web requests fail
 * unless a test starts its own service and points the proxy there.
 */
using System;
using System.Diagnostics;
using System.IO;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ServiceTests
{
	static LeaderboardManager Leaderboard { get { return LeaderboardManager.Instance; } }

	/// <summary>
	/// Plays a round with the score set to the given value, then drops the arrow past the board so
	/// the game ends on that score.
	/// </summary>
	static void GameOverWithScore (int score)
	{
		Host.Play ();
		GameManager.Instance.Score = score;
		Host.Miss ();
	}

	[Fact]
	public void SignInAtStartOnceAndNotWithoutNetwork ()
	{
		Host.Start ();
		// The scene from Host.Start signs in by itself, and pressing sign-in again only logs that
		// the repeated call is ignored.
		Assert.True (Leaderboard.Authenticated);
		Program.Press ("UISignInTapped");
		Assert.Contains ("Ignoring repeated call to Authenticate().", Host.Log.ToString ());

		// With no network the rebuilt scene does not sign in, and neither showing the leaderboard
		// nor posting a score reaches the platform.
		Application.internetReachability = NetworkReachability.NotReachable;
		Scene.Build ();
		Engine.Frame ();
		Assert.False (Leaderboard.Authenticated);
		// Shown is cleared so that a leaderboard shown earlier cannot pass the null check.
		PlayGamesPlatform.Instance.Shown = null;
		Program.Press ("UILeaderboardTapped");
		Assert.Null (PlayGamesPlatform.Instance.Shown);
		Leaderboard.PostToLeaderboard (Leaderboard.AndroidLeaderBoard, 50);
		Assert.Empty (PlayGamesPlatform.Instance.Leaderboards);
	}

	[Fact]
	public void LeaderboardAndAchievements ()
	{
		Host.Start ();
		string board = Leaderboard.AndroidLeaderBoard;
		GameOverWithScore (40);
		Assert.Equal (40, PlayGamesPlatform.Instance.Leaderboards[board]);
		Program.Press ("UILeaderboardTapped");
		Assert.Contains (board + ": 40", PlayGamesPlatform.Instance.Shown);
		Program.Press ("UIAllLeaderboardTapped");
		Assert.Contains (board + ": 40", PlayGamesPlatform.Instance.Shown);

		// 20001 is not posted but 20000 is, so 20000 is the highest score that reaches the board.
		Leaderboard.PostToLeaderboard (board, 20001);
		Assert.Equal (40, PlayGamesPlatform.Instance.Leaderboards[board]);
		Leaderboard.PostToLeaderboard (board, 20000);
		Assert.Equal (20000, PlayGamesPlatform.Instance.Leaderboards[board]);

		Leaderboard.UnlockAchievement ("FirstWin", "achievement-first-win");
		Assert.Equal (100, PlayGamesPlatform.Instance.Achievements["achievement-first-win"]);
		Assert.True (Leaderboard.GetAchievementUnlockStatus ("FirstWin"));
		// An empty key still reports the achievement at 100, but no unlock status is kept under
		// it.
		Leaderboard.UnlockAchievement ("", "achievement-second");
		Assert.Equal (100, PlayGamesPlatform.Instance.Achievements["achievement-second"]);
		Assert.False (Leaderboard.GetAchievementUnlockStatus (""));
		Program.Press ("UIAchievementsTapped");
		Assert.Contains ("achievement-first-win: 100%", PlayGamesPlatform.Instance.Shown);

		Program.Press ("GameOverHomeButtonPressed");
		Program.Press ("setGameCenterMenu");
		Assert.True (Leaderboard.GameCenter[0].activeSelf);
		Assert.True (Leaderboard.GameCenter[1].activeSelf);
	}

	[Fact]
	public void AdsAreRequestedAndShownAtGameOver ()
	{
		Host.Start ();
		// The first game over requests a banner and an interstitial, then shows the interstitial,
		// which analytics records.
		GameOverWithScore (5);
		string log = Host.Log.ToString ();
		Assert.Contains ("Ad requested: banner-android", log);
		Assert.Contains ("Ad requested: interstitial-android", log);
		Assert.Contains ("Ad shown: interstitial-android", log);
		Assert.Contains ("Interstitial ads shown", GoogleAnalytics.Instance.Hits);

		// With NoFill the interstitial fails to load, so the next game over hides the banner,
		// shows no ad and adds no "shown" hit.
		Ad.NoFill = true;
		Program.Press ("GameOverReplayButtonPressed");
		Engine.Wait (0.8f);
		int hits = GoogleAnalytics.Instance.Hits.FindAll (h => h == "Interstitial ads shown").Count;
		Host.Miss ();
		Assert.Contains ("HandleInterstitialFailedToLoad event received with message: No fill", Host.Log.ToString ());
		// Only the log from the last score report on is checked, so ad lines from the first game
		// over do not count.
		string afterScore = Host.Log.ToString ().Substring (Host.Log.ToString ().LastIndexOf ("Analytics: Score is"));
		Assert.Contains ("Ad hidden: banner-android", afterScore);
		Assert.DoesNotContain ("Ad shown", afterScore);
		Assert.Equal (hits, GoogleAnalytics.Instance.Hits.FindAll (h => h == "Interstitial ads shown").Count);

		// Called directly, the left-application handler records an "Interstitial ads tapped" hit.
		AdmobManager.Instance.HandleInterstitialLeftApplication (null, EventArgs.Empty);
		Assert.Equal ("Interstitial ads tapped", GoogleAnalytics.Instance.Hits[GoogleAnalytics.Instance.Hits.Count - 1]);
	}

	[Fact]
	public void TheProbeFailsWithoutTheService ()
	{
		Host.Start ();
		// With the proxy on a closed port the probe fails within 0.1 seconds, nothing registers
		// and PushRegister stays 0.
		Engine.Wait (0.1f);
		Assert.Contains ("InterNet Not Available", Host.Log.ToString ());
		Assert.DoesNotContain ("GCM: registered", Host.Log.ToString ());
		Assert.Equal (0, PlayerPrefs.GetInt ("PushRegister"));
	}

	[Fact]
	public void PushRegistersOnceWithTheServiceAndShowsMessages ()
	{
		int port = Host.FreePort ();
		string script = Path.Combine (AppContext.BaseDirectory, "../../../../stubs/apps_service.py");
		// The script takes its port as an argument, and its first output line, which says it is
		// listening, is awaited before the game starts.
		ProcessStartInfo start = new ProcessStartInfo ("python3", script + " " + port) { RedirectStandardOutput = true, RedirectStandardError = true };
		using (Process service = Process.Start (start)) {
			try {
				Assert.StartsWith ("apps_service listening", service.StandardOutput.ReadLine ());
				Host.Start ();
				// Host.Start set the proxy to a closed port, so it is replaced with the service's
				// and the scene is rebuilt to use it.
				Environment.SetEnvironmentVariable ("http_proxy", "http://127.0.0.1:" + port);
				Scene.Build ();
				Engine.Wait (0.1f);
				Assert.DoesNotContain ("InterNet Not Available", Host.Log.ToString ());
				Assert.Equal (1, PlayerPrefs.GetInt ("PushRegister"));
				// A second build with PushRegister already 1 must not register again.
				Scene.Build ();
				Engine.Wait (0.1f);
			} finally {
				// The service is killed even when an assertion fails, so no process outlives the
				// test.
				service.Kill ();
			}
			// The service's only output line carries the URL-escaped token and the device id, and
			// a null next line shows registration happened once.
			string token = WWW.EscapeURL ("YOUR_GCM_SENDER_ID:" + SystemInfo.deviceUniqueIdentifier);
			Assert.Equal ("registered Android arrow-board " + token + " " + SystemInfo.deviceUniqueIdentifier, service.StandardOutput.ReadLine ());
			Assert.Null (service.StandardOutput.ReadLine ());
		}
		// A push message appears as a toast in Program.Describe's output.
		Program.Run ("push", "Come back and play");
		Assert.Contains ("toast \"Come back and play\"", Program.Describe ());
	}
}
