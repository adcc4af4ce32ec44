// Stand-in for Supersonic's Unity SDK, an ad service that is not rebuilt: the agent loads an
// interstitial when the network fills (StandIn.Ads) and a show uses it up.
using StandIn;
using UnityEngine;

public class Supersonic
{
	public static readonly SupersonicAgent Agent = new SupersonicAgent();
}

public class SupersonicAgent
{
	private string m_appKey;
	private bool m_loaded;

	public void start() { Debug.Log("Supersonic.Agent.start"); }
	public void reportAppStarted() { Debug.Log("Supersonic.Agent.reportAppStarted"); }

	public void initInterstitial(string appKey, string userId)
	{
		m_appKey = appKey;
		Debug.Log("Supersonic.Agent.initInterstitial > " + appKey + " " + userId);
	}

	public void loadInterstitial() { m_loaded = m_appKey != null && Ads.Fill; }

	public void showInterstitial()
	{
		Debug.Log("Supersonic.Agent.showInterstitial > " + (m_loaded ? "shown" : "not loaded"));
		m_loaded = false;
	}

	internal void Reset()
	{
		m_appKey = null;
		m_loaded = false;
	}
}
