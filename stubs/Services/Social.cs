// Stand-in for Unity's social API and the Google Play Games plugin (a sign-in service): no player is ever signed in;
// scores and achievements are refused.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool, string> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new GooglePlayGames.PlayGamesPlatform();

		public static ILocalUser localUser => Active.localUser;

		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);

		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();

		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		readonly LocalUser _user = new LocalUser();

		public static PlayGamesPlatform Activate()
		{
			var platform = new PlayGamesPlatform();
			UnityEngine.Social.Active = platform;
			return platform;
		}

		public ILocalUser localUser => _user;

		public void SignOut()
		{
		}

		/// <summary>
		/// Calls back with false at once, while the Google Play Games plugin would submit the
		/// score.
		/// </summary>
		public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(false);

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(false);

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}

		sealed class LocalUser : ILocalUser
		{
			public bool authenticated => false;

			/// <summary>
			/// Google Play Games would start its sign-in flow here; this stub calls back with false
			/// and a fixed message.
			/// </summary>
			public void Authenticate(Action<bool, string> callback) => callback?.Invoke(false, "Sign-in is not available.");
		}
	}
}
