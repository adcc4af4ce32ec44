// Stand-in for AppLovin's Unity SDK, an ad service that is not rebuilt: it fills or not and plays
// out the user's outcome as StandIn.Ads says, sending AppLovin's event strings on the next frame to
// the GameObject named by SetUnityAdListener.
using StandIn;
using UnityEngine;

public static class AppLovin
{
	private static string s_listener;
	private static bool s_interstitial;
	private static bool s_rewarded;

	public static void SetSdkKey(string sdkKey) { }
	public static void SetUnityAdListener(string gameObjectName) { s_listener = gameObjectName; }
	public static void SetRewardedVideoUsername(string username) { }
	public static void InitializeSdk() { Debug.Log("AppLovin.InitializeSdk"); }

	public static void PreloadInterstitial()
	{
		bool fill = Ads.Fill;
		Host.Later(() => {
			s_interstitial = fill;
			Send(fill ? "LOADEDINTER" : "LOADINTERFAILED");
		});
	}

	public static bool HasPreloadedInterstitial() { return s_interstitial; }

	public static void ShowInterstitial()
	{
		if (!s_interstitial) return;
		s_interstitial = false;
		AdOutcome outcome = Ads.Outcome;
		Host.Later(() => {
			Send("DISPLAYEDINTER");
			if (outcome == AdOutcome.Clicked) Send("CLICKED");
			Send("HIDDENINTER");
		});
	}

	public static void LoadRewardedInterstitial()
	{
		bool fill = Ads.Fill;
		Host.Later(() => {
			s_rewarded = fill;
			Send(fill ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
		});
	}

	public static bool IsPreloadedInterstitialVideo() { return s_rewarded; }

	/// <summary>
	/// The reward is approved unless the user closes the video early.
	/// </summary>
	public static void ShowRewardedInterstitial()
	{
		if (!s_rewarded) return;
		s_rewarded = false;
		AdOutcome outcome = Ads.Outcome;
		Host.Later(() => {
			Send("DISPLAYEDREWARDED");
			if (outcome != AdOutcome.Skipped) Send("REWARDAPPROVEDINFO");
			Send("HIDDENREWARDED");
		});
	}

	internal static void Reset()
	{
		s_listener = null;
		s_interstitial = false;
		s_rewarded = false;
	}

	private static void Send(string ev)
	{
		GameObject listener = s_listener == null ? null : GameObject.Find(s_listener);
		if (listener != null) listener.SendMessage("onAppLovinEventReceived", ev);
	}
}
