using System.Collections.Generic;
using Plugin;
using StandIn;
using UnityEngine;
using Xunit;

public class BannerTests : Scene
{
	private Advertising m_advertising;
	private AdvertisingAdMobile m_adMobile;

	private void StartAdMobile(BannerPosition position)
	{
		GameObject go = Build(out m_advertising, Advertising.ADMOBILE);
		m_adMobile = go.GetComponents<AdvertisingAdMobile>()[0];
		m_adMobile.positionBanner = position;
		// True means showing the banner pads the screen by its height.
		m_adMobile.disabledOverlapBanner = true;
		Start(go);
	}

	[Fact]
	public void BannerIsConfiguredFetchedShownAndHidden()
	{
		StartAdMobile(BannerPosition.Bottom);
		Assert.False(m_advertising.isConfigurateBanner(Advertising.ADMOBILE));
		List<EventTypes> heard = new List<EventTypes>();
		Assert.True(m_advertising.ConfigurateBanner(Advertising.ADMOBILE, Listener(heard)));
		Assert.True(m_advertising.isConfigurateBanner(Advertising.ADMOBILE));
		m_advertising.ShowBanner(Advertising.ADMOBILE);
		// A banner that has not loaded yet is not shown.
		Assert.False(m_advertising.isShowBanner(Advertising.ADMOBILE));
		Host.Frame();
		Assert.Equal("FetchSuccess,FetchSuccess", Events(heard));
		Assert.True(m_advertising.isAvailableBanner(Advertising.ADMOBILE));

		m_advertising.ShowBanner(Advertising.ADMOBILE);
		Assert.True(m_advertising.isShowBanner(Advertising.ADMOBILE));
		// At 854 by 480 the banner is 32 high, and the padding is twice that: 64 pixels.
		Assert.Equal(32 * 2, Device.PaddingPx[3]);
		m_advertising.HideBanner(Advertising.ADMOBILE);
		Assert.False(m_advertising.isShowBanner(Advertising.ADMOBILE));
		Assert.Equal(0, Device.PaddingPx[3]);

		// Configuring again replaces the banner; a banner that does not fill is not available.
		Ads.Fill = false;
		m_advertising.ConfigurateBanner(Advertising.ADMOBILE);
		Host.Frame();
		Assert.Equal("FetchSuccess,FetchSuccess,FetchFailed", Events(heard));
		Assert.False(m_advertising.isAvailableBanner(Advertising.ADMOBILE));
	}

	[Fact]
	public void OverlapPadsTheTopEdgeForATopBannerAndNothingWhenAllowed()
	{
		StartAdMobile(BannerPosition.TopRight);
		// The 10 set by hand is kept through show and hide; the banner adds its own 64 beside it.
		Device.PaddingPx[0] = 10;
		m_advertising.ConfigurateBanner(Advertising.ADMOBILE);
		Host.Frame();
		m_advertising.ShowBanner(Advertising.ADMOBILE);
		Assert.Equal(new[] { 10, 64, 0, 0 }, Device.PaddingPx);
		m_advertising.HideBanner(Advertising.ADMOBILE);
		Assert.Equal(new[] { 10, 0, 0, 0 }, Device.PaddingPx);

		// With overlap allowed, showing adds no padding at all.
		m_adMobile.DisabledOverlapBanner = false;
		m_advertising.ShowBanner(Advertising.ADMOBILE);
		Assert.Equal(new[] { 10, 0, 0, 0 }, Device.PaddingPx);
	}

	/// <summary>
	/// 1000 by 720 gives 50 and 1000 by 721 gives 90, so the step is at a height of 720. 600 by
	/// 400, 1200 by 720 and the portrait sizes all give 32.
	/// </summary>
	[Theory]
	[InlineData(600, 400, 32)]
	[InlineData(1000, 720, 50)]
	[InlineData(1000, 721, 90)]
	[InlineData(1200, 720, 32)]
	[InlineData(1280, 1000, 32)]
	[InlineData(1000, 1280, 32)]
	public void BannerHeightFollowsTheScreen(int width, int height, int banner)
	{
		Screen.width = width;
		Screen.height = height;
		Assert.Equal(banner, new GameObject().AddComponent<AdvertisingAdMobile>().getHeightBanner());
	}

	[Fact]
	public void ShowBannerScriptFollowsGamePlay()
	{
		GameObject go = Build(out m_advertising, Advertising.ADMOBILE);
		GameObject game = new GameObject("Game");
		game.SetActive(false);
		game.AddComponent<ShowBanner>();
		// Advertising is activated by hand, and Start then activates only the game.
		go.SetActive(true);
		Start(game);
		Assert.Contains("ShowInterstitialIn", Log);
		Host.Frame();
		Assert.True(m_advertising.isShowBanner(Advertising.ADMOBILE));

		ShowBanner.isGamePlay = true;
		Host.Frame();
		Assert.False(m_advertising.isShowBanner(Advertising.ADMOBILE));
		ShowBanner.isGamePlay = false;
		Host.Frame();
		Assert.True(m_advertising.isShowBanner(Advertising.ADMOBILE));
		// Two pieces means ConfigurateBanner ran once, however often gameplay toggled the banner.
		Assert.Equal(2, Log.Split("Advertising::ConfigurateBanner()").Length);
	}
}
