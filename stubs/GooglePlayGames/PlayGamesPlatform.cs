// Stand-in for the sign-in platform's plugin (Play Games services): Activate makes it
// Social.Active; sign-in succeeds unless a test makes it fail; reports are kept in a list.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		/// <summary>Stand-in only: whether the next sign-in succeeds.</summary>
		public static bool AuthenticateSucceeds = true;

		/// <summary>Stand-in only: "score &lt;board&gt; &lt;value&gt;" and "progress &lt;id&gt; &lt;value&gt;" lines.</summary>
		public static readonly List<string> Reports = new List<string>();

		public static PlayGamesPlatform Instance { get; private set; }

		readonly PlayGamesLocalUser user = new PlayGamesLocalUser();

		public static PlayGamesPlatform Activate()
		{
			if (Instance == null)
				Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Reports.Add("score " + board + " " + score);
			if (callback != null)
				callback(user.authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Reports.Add("progress " + achievementID + " " + progress);
			if (callback != null)
				callback(user.authenticated);
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}

		/// <summary>Stand-in only: signed out, sign-in succeeds, nothing reported.</summary>
		public static void Reset()
		{
			Instance = null;
			AuthenticateSucceeds = true;
			Reports.Clear();
		}
	}

	class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			authenticated = PlayGamesPlatform.AuthenticateSucceeds;
			if (callback != null)
				callback(authenticated);
		}
	}
}
