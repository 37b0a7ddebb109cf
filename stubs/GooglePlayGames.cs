// Stand-in for the Google Play Games plugin, not the real library: a sign-in service on the stand-in device that
// signs the local player in at once, keeps reported achievements and scores, and prints its UIs (Debug.Log).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes { SuccessCached = -1, Success = 0, SignInRequired = 4, NetworkError = 7, InternalError = 8, Timeout = 15, Canceled = 16 }

	public class PlayerStats { public int NumberOfSessions; }

	public class PlayGamesClientConfiguration
	{
		public class Builder { public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); } }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		public static bool DebugLogEnabled;
		/// <summary>Test-facing: achievement id to the highest progress reported while signed in.</summary>
		public static Dictionary<string, double> Achievements = new Dictionary<string, double>();
		/// <summary>Test-facing: leaderboard id to the best score reported while signed in.</summary>
		public static Dictionary<string, long> Scores = new Dictionary<string, long>();

		PlayGamesLocalUser user = new PlayGamesLocalUser();
		string defaultLeaderboard;

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		/// <summary>
		/// The configuration is ignored here, whereas the real plugin builds its instance with it.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration config) { if (instance == null) instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public void SetDefaultLeaderboardForUI(string leaderboardId) { defaultLeaderboard = leaderboardId; }

		public void SignOut() { user.authenticated = false; }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated && achievementID != null;
			if (ok) { double old; Achievements[achievementID] = Achievements.TryGetValue(achievementID, out old) ? Math.Max(old, progress) : progress; }
			if (callback != null) callback(ok);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated && board != null;
			if (ok) { long old; Scores[board] = Scores.TryGetValue(board, out old) ? Math.Max(old, score) : score; }
			if (callback != null) callback(ok);
		}

		/// <summary>
		/// Only logs the values reported so far, whereas the real call opens the achievements
		/// screen.
		/// </summary>
		public void ShowAchievementsUI()
		{
			Debug.Log("Achievements UI: " + string.Join(", ", Achievements.Select(kv => kv.Key + "=" + kv.Value)));
		}

		public void ShowLeaderboardUI()
		{
			Debug.Log("Leaderboard UI (default " + defaultLeaderboard + "): " + string.Join(", ", Scores.Select(kv => kv.Key + "=" + kv.Value)));
		}
	}

	public class PlayGamesLocalUser : ILocalUser
	{
		static int signIns;

		public bool authenticated { get; internal set; }

		/// <summary>
		/// Signs in at once and always succeeds, with no sign-in screen, whereas the real sign-in
		/// can fail or be cancelled.
		/// </summary>
		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			signIns++;
			if (callback != null) callback(true);
		}

		public void GetStats(Action<CommonStatusCodes, PlayerStats> callback)
		{
			var stats = new PlayerStats { NumberOfSessions = authenticated ? signIns : 0 };
			if (callback != null) callback(authenticated ? CommonStatusCodes.Success : CommonStatusCodes.SignInRequired, stats);
		}
	}
}
