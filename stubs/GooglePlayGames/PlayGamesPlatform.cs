// Stand-in for the sign-in platform's plugin (Play Games services): Activate makes it
// Social.Active; sign-in succeeds unless a test makes it fail, and answers at once unless a test
// holds it until FinishSignIn, as the real one answers later; reports are kept in a list.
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

		/// <summary>Stand-in only: sign-in waits for FinishSignIn.</summary>
		public static bool SignInWaits;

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

		/// <summary>Stand-in only: answers the sign-ins that wait.</summary>
		public static void FinishSignIn()
		{
			Instance.user.Answer();
		}

		/// <summary>Stand-in only: signed out, sign-in succeeds at once, nothing reported.</summary>
		public static void Reset()
		{
			Instance = null;
			AuthenticateSucceeds = true;
			SignInWaits = false;
			Reports.Clear();
		}
	}

	class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }
		Action<bool> waiting;

		public void Authenticate(Action<bool> callback)
		{
			waiting += callback;
			if (!PlayGamesPlatform.SignInWaits)
				Answer();
		}

		internal void Answer()
		{
			authenticated = PlayGamesPlatform.AuthenticateSucceeds;
			Action<bool> callbacks = waiting;
			waiting = null;
			if (callbacks != null)
				callbacks(authenticated);
		}
	}
}
