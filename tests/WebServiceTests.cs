using System.Collections.Generic;
using Plugin;
using StandIn;
using UnityEngine;
using Xunit;

public class WebServiceTests : Scene
{
	private const string ANSWER = "{\"PRIORIDAD\":[{\"OC\":5,\"OW\":0,\"CA\":0,\"CAV\":1,\"PRIORIDAD\":\"4,2\",\"ES\":\"2\",\"PV\":\"2,4\",\"BGV\":0,\"BV\":17,\"CB2\":\"0\",\"SS2\":\"1\",\"FBID\":\"123_456\"}]}";

	[Fact]
	public void RemoteAnswerSetsTheConfiguration()
	{
		using (WebServer server = new WebServer(ANSWER))
		{
			Advertising advertising;
			GameObject go = Build(out advertising, Advertising.HEYZAP, Advertising.CHARTBOOST, Advertising.SUPERSONIC);
			AdvertisingAudienceNetwork audienceNetwork = go.AddComponent<AdvertisingAudienceNetwork>();
			server.Serve(go, advertising);
			Start(go);

			Assert.Contains("Advertising::RequestPrioritySucces() > " + ANSWER, Log);
			Assert.Equal(5, advertising.frequencyInterstitial);
			Assert.False(advertising.enableOfferwall);
			Assert.False(advertising.enableRotationInterstitial);
			Assert.True(advertising.enableRotationVideo);
			Assert.False(advertising.enableBannerGameplay);
			Assert.Equal(new[] { 4, 2 }, advertising.priorityInterstital);
			Assert.Equal(new[] { 2 }, advertising.priorityInterstitalOut);
			Assert.Equal(new[] { 2, 4 }, advertising.priorityVideo);
			// FBID switches Audience Network on; SS2 "1" forces Supersonic's tracking, CB2 "0" leaves Chartboost off.
			Assert.True(audienceNetwork.Actived);
			Assert.Equal("123_456", audienceNetwork.AudienceNetworkPlacementId);
			Assert.True(advertising.isSupportInterstitial(Advertising.FACEBOOK));
			Assert.True(advertising.AdvertisingTracking[Advertising.SUPERSONIC].Actived);
			Assert.False(advertising.AdvertisingTracking[Advertising.CHARTBOOST].Actived);
			Assert.Equal(new[] { "/priority?version=2", "/tracking" }, server.Requests);
		}
	}

	[Theory]
	[InlineData(23, 2)]
	[InlineData(24, 1)]
	public void RemoteTrackingSampleHonoursTheApiLevel(int build, int requests)
	{
		using (WebServer server = new WebServer("{\"PRIORIDAD\":[{\"BV\":" + build + ",\"SS2\":\"1,1,1\"}]}"))
		{
			Advertising advertising;
			GameObject go = Build(out advertising, Advertising.SUPERSONIC);
			server.Serve(go, advertising);
			Start(go);
			Assert.Equal(requests, server.Requests.Count);
		}
	}

	[Fact]
	public void DebugModeReadsTheInspectorJson()
	{
		Advertising advertising;
		GameObject go = Build(out advertising, Advertising.HEYZAP);
		advertising.debugRequestPriority = true;
		advertising.requestPriority = "{\"PRIORIDAD\":[{\"OC\":7,\"PRIORIDAD\":\"2\"}]}";
		Start(go);

		Assert.Equal(7, advertising.frequencyInterstitial);
		Assert.Equal(new[] { 2 }, advertising.priorityInterstital);
	}

	[Theory]
	[InlineData("not json")]
	[InlineData("{\"PRIORIDAD\":[{\"PRIORIDAD\":\"4,x\"}]}")]
	public void BadAnswerKeepsTheDefaultsAndAsksAgain(string answer)
	{
		using (WebServer server = new WebServer(answer))
		{
			Advertising advertising;
			GameObject go = Build(out advertising, Advertising.HEYZAP);
			server.Serve(go, advertising);
			int[] defaults = advertising.priorityInterstital;
			Start(go);
			Assert.Same(defaults, advertising.priorityInterstital);

			// The request counts as not done, so the next network change sends it again.
			Device.NetworkType = 0;
			Host.RunFor(3);
			Assert.Equal(2, server.Requests.Count);
		}
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void WithoutAnAnswerShowsDoNotWait(bool failedRequest)
	{
		Advertising advertising;
		GameObject go = Build(out advertising, Advertising.HEYZAP);
		advertising.priorityInterstitalOut = new[] { Advertising.HEYZAP };
		// A web service that has stopped: its request fails, as with an HTTP error.
		if (failedRequest) using (WebServer server = new WebServer("")) server.Serve(go, advertising);
		Start(go);
		Host.Frame();
		Assert.Equal(failedRequest, Log.Contains("Advertising Request http web service error : 0"));
		List<EventTypes> heard = new List<EventTypes>();
		advertising.ShowInterstitialIn(Listener(heard));
		Host.Frame();

		Assert.Equal("Opened,Skipped,Closed", Events(heard));
	}

	[Fact]
	public void TrackingDecidesOncePerInstall()
	{
		GameObject go = new GameObject();
		AdvertisingSupersonic supersonic = go.AddComponent<AdvertisingSupersonic>();

		Device.SdkInt = 16;
		Assert.False(new Tracking(new float[] { 1, 1, 1 }).IsTracking(supersonic));
		Device.SdkInt = 17;
		Assert.True(new Tracking(new float[] { 1, 1, 1 }).IsTracking(supersonic));
		Assert.False(new Tracking(new float[] { 1, 1, 1 }).IsTracking(supersonic));
		Assert.Equal(1, PlayerPrefs.GetInt("tracking_SS2"));
		Assert.True(Tracking.FORCE.IsTracking(supersonic));

		// A lost draw is kept too: a later start draws no more.
		PlayerPrefs.DeleteAll();
		Assert.False(new Tracking(new float[] { 1, 1, 0 }).IsTracking(supersonic));
		Assert.False(new Tracking(new float[] { 1, 1, 1 }).IsTracking(supersonic));
	}

	[Fact]
	public void TrackingStartsEachNetworkAndTellsTheWebService()
	{
		using (WebServer server = new WebServer(""))
		{
			Advertising advertising;
			GameObject go = Build(out advertising, Advertising.CHARTBOOST, Advertising.SUPERSONIC);
			server.Serve(go, advertising);
			Start(go);

			advertising.Tracking(Tracking.FORCE, Advertising.SUPERSONIC);
			Assert.Contains("Supersonic.Agent.showInterstitial > shown", Log);
			// Chartboost also starts, without the sample, for a tester's account.
			advertising.Tracking(new Tracking(), Advertising.CHARTBOOST);
			Assert.DoesNotContain("CBExternal.init", Log);
			Device.Accounts.Add(new KeyValuePair<string, string>("qa@chartboost.com", "com.chartboost"));
			advertising.Tracking(new Tracking(), Advertising.CHARTBOOST);
			Assert.Contains("CBExternal.showInterstitial > Default shown to Advertising", Log);
			Assert.Equal(new[] { "/tracking", "/tracking" }, server.Requests.GetRange(1, 2));
			Assert.Contains("WebService::RequestChartboostSucces()", Log);
		}
	}
}
