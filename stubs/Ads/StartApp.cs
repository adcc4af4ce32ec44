// Stand-in for StartApp's Unity SDK, an ad service that is not rebuilt: a load fills or not as
// StandIn.Ads says and a show plays out the user's outcome, the listeners called on the next frame.
using StandIn;
using UnityEngine;

namespace StartApp
{
	public static class StartAppWrapper
	{
		public interface AdEventListener
		{
			void onReceiveAd();
			void onFailedToReceiveAd();
		}

		public interface AdDisplayListener
		{
			void adHidden();
			void adDisplayed();
			void adClicked();
		}

		public static string applicatonId;
		public static string developerId;
		private static bool s_loaded;

		public static void init() { Debug.Log("StartAppWrapper.init > " + developerId + "/" + applicatonId); }

		public static void loadAd(AdEventListener listener)
		{
			bool fill = Ads.Fill;
			Host.Later(() => {
				s_loaded = fill;
				if (fill) listener.onReceiveAd();
				else listener.onFailedToReceiveAd();
			});
		}

		public static bool showAd(AdDisplayListener listener)
		{
			if (!s_loaded) return false;
			s_loaded = false;
			AdOutcome outcome = Ads.Outcome;
			Host.Later(() => {
				listener.adDisplayed();
				if (outcome == AdOutcome.Clicked) listener.adClicked();
				listener.adHidden();
			});
			return true;
		}

		internal static void Reset() { s_loaded = false; }
	}
}
