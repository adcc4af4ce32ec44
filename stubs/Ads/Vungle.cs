// Stand-in for Vungle's Unity SDK, an ad service that is not rebuilt: it caches an ad when the
// network fills (StandIn.Ads) and a play reports start, the seconds viewed of the total, and the
// end, on the next frame.
using System;
using StandIn;
using UnityEngine;

public static class Vungle
{
	private const double VIDEO_SECONDS = 30;
	private static bool s_cached;

	public static event Action onAdStartedEvent;
	public static event Action onAdEndedEvent;
	public static event Action onCachedAdAvailableEvent;
	public static event Action<double, double> onAdViewedEvent;

	public static void init(string androidAppId, string iosAppId, string windowsAppId)
	{
		Debug.Log("Vungle.init > " + androidAppId);
		Cache();
	}

	public static bool isAdvertAvailable() { return s_cached; }

	public static void playAd(bool incentivized, string user, int orientation)
	{
		if (!s_cached) return;
		s_cached = false;
		double viewed = Ads.Outcome == AdOutcome.Skipped ? VIDEO_SECONDS / 3 : VIDEO_SECONDS;
		Host.Later(() => {
			if (onAdStartedEvent != null) onAdStartedEvent();
			if (onAdViewedEvent != null) onAdViewedEvent(viewed, VIDEO_SECONDS);
			if (onAdEndedEvent != null) onAdEndedEvent();
			Cache();
		});
	}

	/// <summary>
	/// Vungle reports only a cached ad; without fill nothing is said.
	/// </summary>
	private static void Cache()
	{
		if (!Ads.Fill) return;
		Host.Later(() => {
			s_cached = true;
			if (onCachedAdAvailableEvent != null) onCachedAdAvailableEvent();
		});
	}

	internal static void Reset()
	{
		s_cached = false;
		onAdStartedEvent = null;
		onAdEndedEvent = null;
		onCachedAdAvailableEvent = null;
		onAdViewedEvent = null;
	}
}
