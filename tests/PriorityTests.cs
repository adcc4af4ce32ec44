using System.Collections.Generic;
using Plugin;
using StandIn;
using UnityEngine;
using Xunit;

public class PriorityTests : Scene
{
	private Advertising m_advertising;
	private readonly List<EventTypes> m_heard = new List<EventTypes>();
	private readonly List<int> m_from = new List<int>();

	/// <summary>
	/// Heyzap and AppLovin, both loaded; the caller's listener notes each event and its network.
	/// </summary>
	private AdvertisingEvent Caller()
	{
		Start(Build(out m_advertising, Advertising.HEYZAP, Advertising.APPLOVIN));
		Host.Frame();
		// Both lists are set after a frame, so both networks have loaded.
		m_advertising.priorityInterstital = m_advertising.priorityInterstitalOut = new[] { Advertising.HEYZAP, Advertising.APPLOVIN };
		// 0 stands for an event that carries no network.
		return new AdvertisingEvent { CallbackResult = e => { m_heard.Add(e.EventType); m_from.Add(e.Advertising == null ? 0 : e.Advertising.Id); } };
	}

	[Fact]
	public void ShowInterstitialPriorityShowsEveryThirdCallInRotation()
	{
		AdvertisingEvent caller = Caller();
		// With 3, the first two calls show nothing and the third shows.
		m_advertising.frequencyInterstitial = 3;
		m_advertising.ShowInterstitialPriority(caller);
		m_advertising.ShowInterstitialPriority(caller);
		Host.Frame();
		Assert.Empty(m_heard);

		m_advertising.ShowInterstitialPriority(caller);
		Host.Frame();
		Assert.Equal("Opened,Skipped,Closed", Events(m_heard));
		Assert.Equal(new[] { 2, 2, 2 }, m_from);
		// Heyzap at index 0 showed, so the position moves on to 1.
		Assert.Equal(1, Advertising.CurrentPriorityInterstitial);

		// The next show starts one further along the list.
		for (int i = 0; i < 3; i++) m_advertising.ShowInterstitialPriority(caller);
		Host.Frame();
		Assert.Equal(new[] { 2, 2, 2, 4, 4, 4 }, m_from);
		Assert.Equal(0, Advertising.CurrentPriorityInterstitial);
	}

	[Fact]
	public void RotationStartsFromTheSavedPositionWithoutRotationFromTheTop()
	{
		AdvertisingEvent caller = Caller();
		// Position 1 puts AppLovin first.
		Advertising.CurrentPriorityInterstitial = 1;
		m_advertising.ShowInterstitialPriority(caller);
		Host.Frame();
		Assert.Equal(4, m_from[0]);

		// Without rotation the list is read from index 0 and the position reads 0 afterwards.
		m_advertising.enableRotationInterstitial = false;
		m_heard.Clear(); m_from.Clear();
		m_advertising.ShowInterstitialPriority(caller);
		Host.Frame();
		Assert.Equal(2, m_from[0]);
		Assert.Equal(0, Advertising.CurrentPriorityInterstitial);
	}

	[Fact]
	public void FailedFallsThroughAndTheCallerHearsFailedWhenTheListRunsOut()
	{
		AdvertisingEvent caller = Caller();
		m_advertising.enableRotationInterstitial = false;
		m_advertising.ShowInterstitialPriority(caller);
		// Heyzap shows and then reloads within this run.
		Host.RunFor(1);

		// Heyzap has reloaded, but its two-minute gap fails the show: AppLovin shows instead.
		Assert.True(m_advertising.isAvailableInterstitial(Advertising.HEYZAP));
		m_heard.Clear(); m_from.Clear();
		m_advertising.ShowInterstitialPriority(caller);
		Host.Frame();
		Assert.Equal(new[] { 4, 4, 4 }, m_from);

		// Nothing left to show: the unloaded network is asked to fetch and the caller hears Failed.
		Ads.Fill = false;
		// Unity Ads is not in this scene, and with Fill off nothing more loads.
		m_advertising.priorityInterstital = new[] { Advertising.HEYZAP, Advertising.UNITYADS, Advertising.APPLOVIN };
		m_heard.Clear(); m_from.Clear();
		m_advertising.ShowInterstitialPriority(caller);
		Host.Frame();
		Assert.Equal("Failed", Events(m_heard));
		// The caller's Failed carries no network, hence 0.
		Assert.Equal(new[] { 0 }, m_from);
	}

	[Fact]
	public void AShownInterstitialEndsItsRoutine()
	{
		AdvertisingEvent caller = Caller();
		m_advertising.enableRotationInterstitial = false;
		m_advertising.ShowInterstitialPriority(caller);
		Host.RunFor(1);

		// A later failure on the priority listener, Heyzap's two-minute gap, shows nothing more.
		m_advertising.ShowInterstitial(null, Advertising.HEYZAP);
		Host.RunFor(1);
		Assert.Equal(new[] { 2, 2, 2 }, m_from);

		// Nor does it cut the next show short: the gap fails it over to AppLovin.
		m_from.Clear();
		m_advertising.ShowInterstitialPriority(caller);
		Host.RunFor(1);
		Assert.Equal(new[] { 4, 4, 4 }, m_from);
	}

	[Fact]
	public void CancelDropsOnlyTheWaitingShow()
	{
		// Nothing has loaded, so the show waits until it is cancelled.
		Ads.Fill = false;
		AdvertisingEvent caller = Caller();
		m_advertising.ShowInterstitialPriority(caller);
		m_advertising.CancelInterstitial();
		Host.Frame();
		Assert.Contains("Cancel ShowInterstitial", Log);

		Ads.Fill = true;
		// Heyzap has still not loaded, so only AppLovin can answer the show.
		m_advertising.FetchInterstitial(null, Advertising.APPLOVIN);
		Host.Frame();
		m_advertising.ShowInterstitialPriority(caller);
		Host.Frame();
		Assert.Equal(new[] { 4, 4, 4 }, m_from);
	}

	[Fact]
	public void ShowInterstitialInAndOutUseTheOutList()
	{
		AdvertisingEvent caller = Caller();
		m_advertising.enableRotationInterstitial = false;
		m_advertising.priorityInterstital = new[] { Advertising.HEYZAP };
		m_advertising.priorityInterstitalOut = new[] { Advertising.APPLOVIN };
		m_advertising.ShowInterstitialOut(caller);
		Host.RunFor(1);
		m_advertising.ShowInterstitialIn(caller);
		Host.Frame();
		// Six events are two shows of three, both from AppLovin on the out list.
		Assert.Equal(new[] { 4, 4, 4, 4, 4, 4 }, m_from);
	}

	[Fact]
	public void ShowInterstitialOutAndQuitQuitsAfterTheAd()
	{
		AdvertisingEvent caller = Caller();
		m_advertising.ShowInterstitialOutAndQuit(caller);
		// Quit waits for the ad's frame.
		Assert.False(Host.QuitRequested);
		Host.Frame();
		Assert.Equal("Opened,Skipped,Closed", Events(m_heard));
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void ShowInterstitialOutAndQuitOfflineQuitsAtOnce()
	{
		AdvertisingEvent caller = Caller();
		// Offline, quit is requested at once and no ad is tried.
		Device.Connected = false;
		m_advertising.ShowInterstitialOutAndQuit(caller);
		Assert.True(Host.QuitRequested);
		Assert.Empty(m_heard);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ShowInterstitialOutAndQuitQuitsWhenNoAdIsReady(bool fill)
	{
		// Ads loaded but none on the out list, or no network ever filled.
		Ads.Fill = fill;
		AdvertisingEvent caller = Caller();
		// Unity Ads is not in this scene, so nothing on the out list can show.
		m_advertising.priorityInterstitalOut = new[] { Advertising.UNITYADS };
		m_advertising.ShowInterstitialOutAndQuit(caller);
		Host.Frame();
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void ShowVideoPriorityPlaysTheFirstLoadedVideo()
	{
		Start(Build(out m_advertising, Advertising.UNITYADS, Advertising.VUNGLE));
		// Heyzap is listed but not built, so Unity Ads plays first and reports only Finished.
		m_advertising.priorityVideo = new[] { Advertising.HEYZAP, Advertising.UNITYADS, Advertising.VUNGLE };
		List<EventTypes> heard = new List<EventTypes>();
		m_advertising.ShowVideoPriority(Listener(heard));
		Host.Frame();
		Assert.Equal("Finished", Events(heard));

		// A network with nothing loaded is passed over for the next one.
		Ads.Fill = false;
		heard.Clear();
		m_advertising.ShowVideoPriority(Listener(heard));
		Host.Frame();
		Assert.Equal("Opened,Finished,Closed", Events(heard));

		// A later failure on the priority listener shows no more.
		heard.Clear();
		m_advertising.ShowVideo(null, Advertising.UNITYADS);
		Host.Frame();
		Assert.Empty(heard);
	}

	[Fact]
	public void OneNetworkById()
	{
		Start(Build(out m_advertising, Advertising.HEYZAP, Advertising.APPLOVIN));
		Assert.Same(m_advertising.GetComponents<AdvertisingHeyzap>()[0], m_advertising.getAdvertising(Advertising.HEYZAP));
		Assert.Null(m_advertising.getAdvertising(Advertising.VUNGLE));
		Assert.True(m_advertising.isAvailableInterstitial());
		Assert.True(m_advertising.isAvailableInterstitial(Advertising.APPLOVIN));
		Assert.True(m_advertising.isAvailableVideo(Advertising.APPLOVIN));

		List<EventTypes> heard = new List<EventTypes>();
		m_advertising.ShowInterstitial(Listener(heard), Advertising.APPLOVIN);
		Assert.True(m_advertising.ShowVideo(Listener(heard), Advertising.HEYZAP));
		Host.Frame();
		Assert.Equal("Opened,Skipped,Closed,Opened,Finished,Closed", Events(heard));
		// The shown interstitial is unavailable until it reloads after the close, a frame later.
		Assert.False(m_advertising.isAvailableInterstitial(Advertising.APPLOVIN));

		// Reloaded after the close, a fetch answers at once; a loaded video is not fetched again.
		Host.Frame();
		heard.Clear();
		m_advertising.FetchInterstitial(Listener(heard), Advertising.APPLOVIN);
		m_advertising.FetchVideo(Listener(heard), Advertising.APPLOVIN);
		// Vungle is not in this scene, so this call adds no event.
		m_advertising.FetchInterstitial(Listener(heard), Advertising.VUNGLE);
		Host.Frame();
		Assert.Equal("FetchSuccess", Events(heard));

		// Offline nothing is asked of the network.
		Device.Connected = false;
		Assert.False(m_advertising.ShowVideo(Listener(heard), Advertising.APPLOVIN));
		// The test reads this exact log line.
		Assert.Contains("Advertising::ShowVideo() > Disconnect Network.", Log);
	}
}
