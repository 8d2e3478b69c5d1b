// Stand-in for the ad service (Unity Ads): no ad is ready unless a test's own call readies one;
// a shown ad finishes at once and is used up.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static int readyAds;

		public static void Initialize(string gameId)
		{
		}

		public static bool IsReady()
		{
			return readyAds > 0;
		}

		public static void Show(ShowOptions options)
		{
			ShowResult result = readyAds > 0 ? ShowResult.Finished : ShowResult.Failed;
			if (readyAds > 0)
				readyAds--;
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}

		/// <summary>Stand-in only: a test's own call readies one ad.</summary>
		public static void ReadyAd()
		{
			readyAds++;
		}

		/// <summary>Stand-in only: no ad ready.</summary>
		public static void Reset()
		{
			readyAds = 0;
		}
	}
}
