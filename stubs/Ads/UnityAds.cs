// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not rebuilt: a zone is
// ready when the network fills (StandIn.Ads), and a show reports the user's outcome on the next frame.
using System;
using StandIn;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public bool pause { get; set; }
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>
		/// The device is an Android phone, where Unity Ads runs.
		/// </summary>
		public static bool isSupported = true;
		public static bool allowPrecache { get; set; }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			Debug.Log("Advertisement.Initialize > " + gameId + (testMode ? " (test mode)" : ""));
			isInitialized = true;
		}

		/// <summary>
		/// The SDK caches every zone by itself, so a zone is ready whenever the network fills.
		/// </summary>
		public static bool isReady(string zoneId) { return isInitialized && Ads.Fill; }

		public static void Show(string zoneId, ShowOptions options)
		{
			ShowResult result = !isReady(zoneId) ? ShowResult.Failed : Ads.Outcome == AdOutcome.Skipped ? ShowResult.Skipped : ShowResult.Finished;
			Host.Later(() => { if (options.resultCallback != null) options.resultCallback(result); });
		}

		internal static void Reset()
		{
			isSupported = true;
			allowPrecache = false;
			isInitialized = false;
		}
	}
}
