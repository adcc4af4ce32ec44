// The one setting that every ad network stand-in (stubs/Ads/ and Facebook's in stubs/Android/)
// follows. Ad services are not rebuilt here.
namespace StandIn
{
	/// <summary>
	/// What the user does with a shown ad.
	/// </summary>
	public enum AdOutcome { Watched, Skipped, Clicked }

	public static class Ads
	{
		/// <summary>
		/// Whether a load fills; without fill each SDK reports its own no-fill.
		/// </summary>
		public static bool Fill = true;
		public static AdOutcome Outcome = AdOutcome.Watched;

		/// <summary>
		/// Fill, watched to the end, and every SDK as before its start.
		/// </summary>
		public static void Reset()
		{
			Fill = true;
			Outcome = AdOutcome.Watched;
			Heyzap.HZInterstitialAd.Reset();
			Heyzap.HZIncentivizedAd.Reset();
			global::AppLovin.Reset();
			UnityEngine.Advertisements.Advertisement.Reset();
			StartApp.StartAppWrapper.Reset();
			global::Vungle.Reset();
			ChartboostSDK.CBExternal.Reset();
			Supersonic.Agent.Reset();
		}
	}
}
