using System.Collections.Generic;
using Plugin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Each adapter's mapping of its SDK's reports to the plugin's events, through Advertising's calls
/// by id (1 Audience Network, 2 Heyzap, 3 AdMob, 4 AppLovin, 5 Unity Ads, 6 StartApp, 8 Vungle).
/// </summary>
public class AdapterTests : Scene
{
	private Advertising m_advertising;
	private readonly List<EventTypes> m_heard = new List<EventTypes>();

	/// <summary>
	/// Fill is set before Start, because Start's frame runs the networks' first loads.
	/// </summary>
	private void StartNetwork(int id, bool fill)
	{
		Ads.Fill = fill;
		Start(Build(out m_advertising, id));
		Host.Frame();
	}

	/// <summary>
	/// For interstitials, Watched maps to Skipped and Clicked to Finished. Unity Ads (5) reports
	/// only Finished or Skipped, with no Opened or Closed.
	/// </summary>
	[Theory]
	[InlineData(2, AdOutcome.Watched, "Opened,Skipped,Closed")]
	[InlineData(2, AdOutcome.Clicked, "Opened,Finished,Closed")]
	[InlineData(3, AdOutcome.Watched, "Opened,Skipped,Closed")]
	[InlineData(3, AdOutcome.Clicked, "Opened,Finished,Closed")]
	[InlineData(4, AdOutcome.Watched, "Opened,Skipped,Closed")]
	[InlineData(4, AdOutcome.Clicked, "Opened,Finished,Closed")]
	[InlineData(5, AdOutcome.Watched, "Finished")]
	[InlineData(5, AdOutcome.Skipped, "Skipped")]
	[InlineData(6, AdOutcome.Watched, "Opened,Skipped,Closed")]
	[InlineData(6, AdOutcome.Clicked, "Opened,Finished,Closed")]
	[InlineData(1, AdOutcome.Watched, "Opened,Skipped,Closed")]
	[InlineData(1, AdOutcome.Clicked, "Opened,Finished,Closed")]
	public void InterstitialOutcome(int id, AdOutcome outcome, string events)
	{
		StartNetwork(id, true);
		Ads.Outcome = outcome;
		m_advertising.ShowInterstitial(Listener(m_heard), id);
		Host.Frame();
		Assert.Equal(events, Events(m_heard));
	}

	/// <summary>
	/// Heyzap (2) reports Failed before Skipped on a skipped video, and a click adds a second
	/// Finished. AppLovin (4) gives no Opened.
	/// </summary>
	[Theory]
	[InlineData(2, AdOutcome.Watched, "Opened,Finished,Closed")]
	[InlineData(2, AdOutcome.Skipped, "Opened,Failed,Skipped,Closed")]
	[InlineData(2, AdOutcome.Clicked, "Opened,Finished,Finished,Closed")]
	[InlineData(4, AdOutcome.Watched, "Finished,Closed")]
	[InlineData(4, AdOutcome.Skipped, "Skipped,Closed")]
	[InlineData(5, AdOutcome.Watched, "Finished")]
	[InlineData(5, AdOutcome.Skipped, "Skipped")]
	[InlineData(8, AdOutcome.Watched, "Opened,Finished,Closed")]
	[InlineData(8, AdOutcome.Skipped, "Opened,Skipped,Closed")]
	public void VideoOutcome(int id, AdOutcome outcome, string events)
	{
		StartNetwork(id, true);
		Ads.Outcome = outcome;
		Assert.True(m_advertising.ShowVideo(Listener(m_heard), id));
		Host.Frame();
		Assert.Equal(events, Events(m_heard));
	}

	/// <summary>
	/// Most networks report FetchFailed from the fetch and then Failed from the show. Unity Ads
	/// gives only the show's Failed, and Audience Network gives Failed for both.
	/// </summary>
	[Theory]
	[InlineData(2, "FetchFailed,Failed")]
	[InlineData(3, "FetchFailed,Failed")]
	[InlineData(4, "FetchFailed,Failed")]
	[InlineData(5, "Failed")]
	[InlineData(6, "FetchFailed,Failed")]
	[InlineData(1, "Failed,Failed")]
	public void InterstitialNoFill(int id, string events)
	{
		StartNetwork(id, false);
		m_advertising.FetchInterstitial(Listener(m_heard), id);
		Host.Frame();
		m_advertising.ShowInterstitial(Listener(m_heard), id);
		Assert.Equal(events, Events(m_heard));
	}

	[Theory]
	[InlineData(2, "FetchSuccess")]
	[InlineData(4, "FetchSuccess")]
	public void VideoFetchReportsTheLoad(int id, string events)
	{
		// The first load at Start fails, so the FetchSuccess heard can only come from this fetch.
		StartNetwork(id, false);
		Ads.Fill = true;
		m_advertising.FetchVideo(Listener(m_heard), id);
		Host.Frame();
		Assert.Equal(events, Events(m_heard));
	}

	[Fact]
	public void HeyzapKeepsTwoMinutesBetweenInterstitials()
	{
		StartNetwork(Advertising.HEYZAP, true);
		// The first show starts Heyzap's two-minute clock. The Scene constructor sets it back two
		// minutes, so this show is not held back.
		m_advertising.ShowInterstitial(null, Advertising.HEYZAP);
		Host.Frame();
		Host.Frame();
		// The ad has reloaded, yet the second show still fails inside the gap.
		Assert.True(m_advertising.isAvailableInterstitial(Advertising.HEYZAP));
		m_advertising.ShowInterstitial(Listener(m_heard), Advertising.HEYZAP);
		Host.Frame();
		Assert.Equal("Failed", Events(m_heard));
	}

	[Fact]
	public void AppLovinOverQuotaEndsVideoForTheSession()
	{
		StartNetwork(Advertising.APPLOVIN, true);
		// The video loaded at Start, so the fetch reports FetchSuccess. Over quota then adds
		// FetchFailed, and video stays off for the session.
		m_advertising.GetComponents<AdvertisingAppLovin>()[0].FetchVideo(Listener(m_heard));
		m_advertising.gameObject.SendMessage("onAppLovinEventReceived", "REWARDOVERQUOTA");
		Assert.Equal("FetchSuccess,FetchFailed", Events(m_heard));
		Assert.False(m_advertising.isAvailableVideo(Advertising.APPLOVIN));
		Assert.False(m_advertising.ShowVideo(Listener(m_heard), Advertising.APPLOVIN));
	}

	[Fact]
	public void WithoutAnAdObjectCallsReportFailure()
	{
		// Audience Network before Initializate; AdMob with its interstitial never enabled.
		GameObject go = new GameObject();
		go.AddComponent<AdvertisingAudienceNetwork>().FetchInterstitial(Listener(m_heard));
		AdvertisingAdMobile adMobile = go.AddComponent<AdvertisingAdMobile>();
		adMobile.actived = true;
		adMobile.Initializate(null);
		adMobile.FetchInterstitial(Listener(m_heard));
		Assert.False(adMobile.isAvailableInterstitial());
		Assert.False(adMobile.ShowInterstitial(Listener(m_heard)));
		Assert.Equal("Failed,FetchFailed,Failed", Events(m_heard));
	}

	[Fact]
	public void AudienceNetworkLoadReachesBothListenersAndTestDevicesAreAdded()
	{
		GameObject go = new GameObject("Audience");
		AdvertisingAudienceNetwork audienceNetwork = go.AddComponent<AdvertisingAudienceNetwork>();
		audienceNetwork.actived = audienceNetwork.enabledTestDevice = audienceNetwork.disabledAutomaticFetchInterstitial = true;
		audienceNetwork.hashedsIdDevices = new[] { "hash1" };
		List<EventTypes> initializate = new List<EventTypes>();
		// This listener passed to Initializate hears the load as well as the fetch's listener.
		audienceNetwork.Initializate(Listener(initializate));
		audienceNetwork.FetchInterstitial(Listener(m_heard));
		Host.Frame();

		Assert.Contains("AdSettings.addTestDevice > hash1", Log);
		Assert.Equal("FetchSuccess", Events(initializate));
		Assert.Equal("FetchSuccess", Events(m_heard));
		Assert.True(audienceNetwork.isAvailableInterstitial());
	}
}
