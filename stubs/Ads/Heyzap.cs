// Stand-in for Heyzap's Unity SDK, an ad service that is not rebuilt: it fills or not and plays out
// the user's outcome as StandIn.Ads says, calling the display listener on the next frame with
// Heyzap's adState strings.
using System;
using StandIn;
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds
	{
		public static void start(string publisherId, int options) { Debug.Log("HeyzapAds.start > " + publisherId); }
	}

	public class HZInterstitialAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		private static readonly HeyzapAd s_ad = new HeyzapAd(false);

		public static void setDisplayListener(AdDisplayListener listener) { s_ad.m_listener = (state, tag) => listener(state, tag); }
		public static void fetch() { s_ad.Fetch(); }
		public static bool isAvailable() { return s_ad.m_available; }
		public static void show() { s_ad.Show(); }
		internal static void Reset() { s_ad.Reset(); }
	}

	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		private static readonly HeyzapAd s_ad = new HeyzapAd(true);

		public static void setDisplayListener(AdDisplayListener listener) { s_ad.m_listener = (state, tag) => listener(state, tag); }
		public static void fetch() { s_ad.Fetch(); }
		public static bool isAvailable() { return s_ad.m_available; }
		public static void show() { s_ad.Show(); }
		internal static void Reset() { s_ad.Reset(); }
	}

	/// <summary>
	/// One ad type's state: the loaded ad and the display listener.
	/// </summary>
	internal class HeyzapAd
	{
		private readonly bool m_incentivized;
		internal Action<string, string> m_listener;
		internal bool m_available;

		internal HeyzapAd(bool incentivized) { m_incentivized = incentivized; }

		internal void Fetch()
		{
			bool fill = Ads.Fill;
			Host.Later(() => {
				m_available = fill;
				Raise(fill ? "available" : "fetch_failed");
			});
		}

		internal void Show()
		{
			if (!m_available)
			{
				Host.Later(() => Raise("failed"));
				return;
			}
			m_available = false;
			AdOutcome outcome = Ads.Outcome;
			Host.Later(() => {
				Raise("show");
				if (outcome == AdOutcome.Clicked) Raise("click");
				if (m_incentivized) Raise(outcome == AdOutcome.Skipped ? "incentivized_result_incomplete" : "incentivized_result_complete");
				Raise("hide");
			});
		}

		internal void Reset()
		{
			m_listener = null;
			m_available = false;
		}

		private void Raise(string adState)
		{
			if (m_listener != null) m_listener(adState, string.Empty);
		}
	}
}
