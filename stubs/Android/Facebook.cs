// Stand-in for Facebook Audience Network's Android SDK (com.facebook.ads), an ad service that is not
// rebuilt: it fills or not and plays out the user's outcome as StandIn.Ads says, calling the
// listener proxy on the next frame.
using StandIn;
using UnityEngine;

namespace com.facebook.ads
{
	public class AdSettings
	{
		public static void addTestDevice(string deviceIdHash) { Debug.Log("AdSettings.addTestDevice > " + deviceIdHash); }
	}

	public class AdError
	{
		private readonly int m_code;
		private readonly string m_message;

		public AdError(int code, string message) { m_code = code; m_message = message; }
		public int getErrorCode() { return m_code; }
		public string getErrorMessage() { return m_message; }
	}

	public class InterstitialAd
	{
		private readonly string m_placementId;
		private AndroidJavaProxy m_listener;
		private bool m_loaded;

		public InterstitialAd(android.content.Context context, string placementId) { m_placementId = placementId; }

		public void setAdListener(AndroidJavaProxy listener) { m_listener = listener; }

		public void loadAd()
		{
			bool fill = Ads.Fill;
			Host.Later(() => {
				m_loaded = fill;
				if (fill) Raise("onAdLoaded");
				else Raise("onError", new AdError(1001, "No Fill"));
			});
		}

		public bool isAdLoaded() { return m_loaded; }

		public bool show()
		{
			if (!m_loaded) return false;
			m_loaded = false;
			AdOutcome outcome = Ads.Outcome;
			Host.Later(() => {
				Raise("onInterstitialDisplayed");
				if (outcome == AdOutcome.Clicked) Raise("onAdClicked");
				Raise("onInterstitialDismissed");
			});
			return true;
		}

		private void Raise(string method, AdError error = null)
		{
			if (m_listener == null) return;
			m_listener.Invoke(method, error == null ? new object[] { this } : new object[] { this, error });
		}
	}
}
