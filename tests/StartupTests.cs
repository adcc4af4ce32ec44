using System.Linq;
using Plugin;
using UnityEngine;
using Xunit;

public class StartupTests : Scene
{
	[Fact]
	public void ActiveNetworksStartAndRegisterAsProviders()
	{
		Advertising advertising;
		GameObject go = Build(out advertising, Advertising.HEYZAP, Advertising.APPLOVIN);
		go.AddComponent<AdvertisingUnityAds>();
		go.SetActive(true);

		Assert.Contains("Advertising::Initializate()", Log);
		Assert.Contains("AdvertisingHeyzap::Initializate()", Log);
		Assert.Contains("AdvertisingAppLovin::Initializate()", Log);
		Assert.DoesNotContain("AdvertisingUnityAds::Initializate()", Log);
		Assert.Equal(new[] { 2, 4 }, advertising.AdvertisingInterstitial.Keys.OrderBy(k => k));
		Assert.Equal(new[] { 2, 4 }, advertising.AdvertisingsVideo.Keys.OrderBy(k => k));
		Assert.Empty(advertising.AdvertisingBanner);
	}

	[Fact]
	public void TrackingNetworksRegisterWhileInactive()
	{
		Advertising advertising;
		Start(Build(out advertising, Advertising.CHARTBOOST, Advertising.SUPERSONIC));

		Assert.Equal(new[] { 9, 10 }, advertising.AdvertisingTracking.Keys.OrderBy(k => k));
		Assert.False(advertising.isSupportInterstitial(Advertising.CHARTBOOST));
	}
}
