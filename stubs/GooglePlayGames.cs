// Stand-in for the Google Play Games plug-in: no sign-in service; as Social.Active it signs the
// local player in, keeps each leaderboard's best score and each achievement's progress, and its
// Show calls print them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public static bool DebugLogEnabled;
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform ();
		public readonly Dictionary<string, long> Leaderboards = new Dictionary<string, long> ();
		public readonly Dictionary<string, double> Achievements = new Dictionary<string, double> ();
		/// What the last Show call put on the screen.
		public string Shown;

		public static void Activate ()
		{
			Social.Active = Instance;
		}

		public ILocalUser localUser { get { return this; } }

		public void Authenticate (Action<bool> callback)
		{
			Debug.Log ("Play Games: signed in");
			callback (true);
		}

		public void ReportScore (long score, string board, Action<bool> callback)
		{
			long best;
			if (!Leaderboards.TryGetValue (board, out best) || score > best) {
				Leaderboards[board] = score;
			}
			callback (true);
		}

		public void ReportProgress (string achievementID, double progress, Action<bool> callback)
		{
			Achievements[achievementID] = progress;
			callback (true);
		}

		public void ShowLeaderboardUI (string board)
		{
			Show ("Leaderboard", Leaderboards.Where (p => p.Key == board).Select (p => p.Key + ": " + p.Value));
		}

		public void ShowLeaderboardUI ()
		{
			Show ("Leaderboards", Leaderboards.Select (p => p.Key + ": " + p.Value));
		}

		public void ShowAchievementsUI ()
		{
			Show ("Achievements", Achievements.Select (p => p.Key + ": " + p.Value + "%"));
		}

		void Show (string title, IEnumerable<string> lines)
		{
			Shown = title + " [" + string.Join ("; ", lines) + "]";
			Debug.Log ("Play Games: " + Shown);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	/// Exists only so that the scripts' field and using compile.
	public interface OnStateLoadedListener
	{
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// Exists only so that the scripts' using compiles.
	public interface ISavedGameClient
	{
	}
}
