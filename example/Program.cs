// The start: the host's part of a Unity game and no more. Like a scene load, it builds the
// plugin's GameObjects inactive, sets their inspector fields, activates them and runs frames.
// Arguments: the web service's address, and the stand-in seconds to run.
using System.Globalization;
using Plugin;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		string url = args.Length > 0 ? args[0] : "http://127.0.0.1:8080/";
		double seconds = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 10;

		GameObject advertising = new GameObject("Advertising");
		advertising.SetActive(false);
		advertising.AddComponent<Advertising>();
		advertising.AddComponent<WebService>().url = url;

		AdvertisingHeyzap heyzap = advertising.AddComponent<AdvertisingHeyzap>();
		heyzap.actived = heyzap.enabledInterstitial = heyzap.enabledVideo = true;
		AdvertisingAdMobile adMobile = advertising.AddComponent<AdvertisingAdMobile>();
		adMobile.actived = adMobile.enabledInterstitial = adMobile.enabledBanner = true;
		adMobile.positionBanner = BannerPosition.Bottom;
		adMobile.disabledOverlapBanner = true;
		AdvertisingAppLovin appLovin = advertising.AddComponent<AdvertisingAppLovin>();
		appLovin.actived = appLovin.enabledInterstitial = appLovin.enabledVideo = true;
		AdvertisingUnityAds unityAds = advertising.AddComponent<AdvertisingUnityAds>();
		unityAds.actived = true;
		advertising.AddComponent<AdvertisingStartApp>().actived = true;
		advertising.AddComponent<AdvertisingVungle>().actived = true;
		advertising.AddComponent<AdvertisingAudienceNetwork>().actived = true;
		// Chartboost and Supersonic are switched on by the web service's answer.
		advertising.AddComponent<AdvertisingChartboost>();
		advertising.AddComponent<AdvertisingSupersonic>();

		GameObject analytics = new GameObject("Analytics");
		analytics.SetActive(false);
		analytics.AddComponent<AnalyticsFlurry>().actived = true;
		analytics.AddComponent<AnalyticsGoogle>().actived = true;

		GameObject game = new GameObject("Game");
		game.SetActive(false);
		game.AddComponent<ShowBanner>();

		advertising.SetActive(true);
		analytics.SetActive(true);
		game.SetActive(true);

		double end = Host.Time + seconds;
		while (Host.Time < end && !Host.QuitRequested) Host.Frame();
	}
}
