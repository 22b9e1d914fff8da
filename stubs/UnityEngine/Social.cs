// Stand-in for Unity's engine (UnityEngine.Social, the game services API): there is no game
// service here, so the local user is never signed in, reports call back with false,
// and the leaderboard and achievement screens show nothing.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		sealed class LocalUser : ILocalUser
		{
			public bool authenticated
			{
				get { return false; }
			}
		}

		static readonly ILocalUser s_LocalUser = new LocalUser();

		public static ILocalUser localUser
		{
			get { return s_LocalUser; }
		}

		public static void ShowLeaderboardUI()
		{
		}

		public static void ShowAchievementsUI()
		{
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null) callback(false);
		}
	}
}
