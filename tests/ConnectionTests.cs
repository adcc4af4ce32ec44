using System.Collections.Generic;
using Plugin;
using Plugin.Utility;
using StandIn;
using UnityEngine;
using Xunit;

public class ConnectionTests : Scene
{
	private const string ANSWER = "{\"PRIORIDAD\":[{\"OC\":2}]}";

	[Fact]
	public void ConnectDisconnectReconnectAndTypeChangeEachRaiseOnce()
	{
		int connected = 0, disconnected = 0;
		// The Scene constructor nulls these static events, so the counts start at zero.
		Advertising.OnNetworkConnected += () => connected++;
		Advertising.OnNetworkDisconnected += () => disconnected++;
		using (WebServer server = new WebServer(ANSWER))
		{
			Advertising advertising;
			GameObject go = Build(out advertising, Advertising.HEYZAP);
			server.Serve(go, advertising);
			Start(go);
			// Each RunFor gives the periodic connection check time to see the change.
			Host.RunFor(5);
			Assert.Equal(new[] { 1, 0, 1 }, new[] { connected, disconnected, server.Requests.Count });
			Assert.Equal("/priority?version=2", server.Requests[0]);

			// Going offline sends no request.
			Device.Connected = false;
			Host.RunFor(5);
			Assert.Equal(new[] { 1, 1 }, new[] { connected, disconnected });

			// Coming back sends the priority request again.
			Device.Connected = true;
			Host.RunFor(5);
			Assert.Equal(new[] { 2, 1, 2 }, new[] { connected, disconnected, server.Requests.Count });

			// A new network type while connected re-initialises, with the answer already had.
			Device.NetworkType = Connectivity.MOBILE;
			Host.RunFor(5);
			// A third connect happens without a third request.
			Assert.Equal(new[] { 3, 1, 2 }, new[] { connected, disconnected, server.Requests.Count });
			// Re-initialising does not add a second interstitial entry.
			Assert.Single(advertising.AdvertisingInterstitial);
		}
	}

	[Fact]
	public void DeviceUtilitiesAnswerThroughTheBridge()
	{
		Device.Accounts.Add(new KeyValuePair<string, string>("tester@chartboost.com", "com.chartboost"));
		Device.NetworkType = Connectivity.WIFI;
		Device.SdkInt = 19;

		Assert.NotNull(Plugin.Plugin.Instance.ApplicationContext);
		Assert.Equal("player@gmail.com", Account.getGoogleAccount());
		Assert.Equal("tester@chartboost.com", Account.getAccountByType("com.chartboost"));
		// An account type with no match gives an empty string, not null.
		Assert.Equal(string.Empty, Account.getAccountByType("com.other"));
		Assert.Equal(19, Plugin.Utility.Build.VERSION.SDK_INT);
		Assert.True(Connectivity.isNetworkConnected());
		Assert.Equal(Connectivity.WIFI, Connectivity.getActiveNetworkInfo().getType());
		Assert.Equal(Connectivity.WIFI, Connectivity.getNetworkInfo(Connectivity.WIFI).getType());
		// A type that is not the active network gives -1; offline, every type does.
		Assert.Equal(-1, Connectivity.getNetworkInfo(Connectivity.MOBILE).getType());

		Device.Connected = false;
		Assert.False(Connectivity.isNetworkConnected());
		Assert.Null(Connectivity.getActiveNetworkInfo());
		Assert.Equal(-1, Connectivity.getNetworkInfo(Connectivity.WIFI).getType());
	}
}
