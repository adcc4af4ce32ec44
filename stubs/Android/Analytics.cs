// Stand-in for the Flurry and Google Analytics Android SDKs: they print what they receive.
using System.Collections.Generic;
using UnityEngine;

namespace com.flurry.android
{
	public class FlurryAgent
	{
		public static void init(global::android.content.Context context, string apiKey) { Debug.Log("FlurryAgent.init > " + apiKey); }
		public static void logEvent(string eventId) { Debug.Log("FlurryAgent.logEvent > " + eventId); }
		public static void logEvent(string eventId, java.util.HashMap parameters) { Debug.Log("FlurryAgent.logEvent > " + eventId + " " + parameters); }
	}
}

namespace com.google.android.gms.analytics
{
	public class GoogleAnalytics
	{
		/// <summary>
		/// A new instance comes back on each call, where the Android SDK returns one shared
		/// instance.
		/// </summary>
		public static GoogleAnalytics getInstance(global::android.content.Context context) { return new GoogleAnalytics(); }
		public Tracker newTracker(string trackingId) { return new Tracker(trackingId); }
	}

	public class Tracker
	{
		private readonly string m_trackingId;
		private string m_screenName;

		public Tracker(string trackingId) { m_trackingId = trackingId; }
		public void setScreenName(string screenName) { m_screenName = screenName; }

		public void send(Dictionary<string, string> hit)
		{
			List<string> fields = new List<string>();
			foreach (KeyValuePair<string, string> field in hit) fields.Add(field.Key + "=" + field.Value);
			Debug.Log("Tracker.send > " + m_trackingId + " screen=" + m_screenName + " " + string.Join(" ", fields));
		}
	}

	public class HitBuilders
	{
		public class ScreenViewBuilder
		{
			public Dictionary<string, string> build() { return new Dictionary<string, string> { { "&t", "screenview" } }; }
		}

		public class EventBuilder
		{
			private readonly string m_category;
			private readonly string m_action;

			public EventBuilder(string category, string action) { m_category = category; m_action = action; }
			public Dictionary<string, string> build() { return new Dictionary<string, string> { { "&t", "event" }, { "&ec", m_category }, { "&ea", m_action } }; }
		}
	}
}
