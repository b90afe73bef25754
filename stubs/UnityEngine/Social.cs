// Stand-in for Unity's Social API (the game services): the local user signs in at once, and
// reported scores and achievement progress are kept here and printed.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		public string userName { get { return authenticated ? "LocalPlayer" : string.Empty; } }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = true;
			callback(true);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get; private set; } = new LocalUser();

		/// <summary>Scores reported, by leaderboard id.</summary>
		public static readonly Dictionary<string, List<long>> scores = new Dictionary<string, List<long>>();

		/// <summary>Progress reported, by achievement id.</summary>
		public static readonly Dictionary<string, double> progress = new Dictionary<string, double>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!scores.ContainsKey(board)) scores[board] = new List<long>();
			scores[board].Add(score);
			Console.WriteLine("[Social] score " + score + " to " + board);
			if (callback != null) callback(true);
		}

		public static void ReportProgress(string achievementID, double progress_done, Action<bool> callback)
		{
			progress[achievementID] = progress_done;
			Console.WriteLine("[Social] progress " + progress_done + " on " + achievementID);
			if (callback != null) callback(true);
		}

		public static void ShowAchievementsUI() { Console.WriteLine("[Social] achievements screen"); }

		public static void ShowLeaderboardUI() { Console.WriteLine("[Social] leaderboard screen"); }
	}
}
