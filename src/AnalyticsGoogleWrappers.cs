using UnityEngine;

namespace Plugin {

    /// <summary>
    /// Front over the Google Analytics tracker for one tracking id.
    /// </summary>
    public class AnalyticsGoogleWrappers {
        private static readonly string PAKAGE = "com.google.android.gms.analytics.";
        private AndroidJavaObject m_tracker;

        public AnalyticsGoogleWrappers(string id) {
            AndroidJavaClass clazz = new AndroidJavaClass(PAKAGE + "GoogleAnalytics");
            AndroidJavaObject analytics = clazz.CallStatic<AndroidJavaObject>("getInstance", Plugin.Instance.ActivityContext);
            // One tracker per wrapper; every screen view and event goes through it.
            m_tracker = analytics.Call<AndroidJavaObject>("newTracker", id);
        }

        public void SendScreenName(string name) {
            // The screen name stays set on the tracker, so later hits from this tracker carry it
            // too.
            m_tracker.Call("setScreenName", name);
            AndroidJavaObject builder = new AndroidJavaObject(PAKAGE + "HitBuilders$ScreenViewBuilder");
            m_tracker.Call("send", builder.Call<AndroidJavaObject>("build"));
        }

        public void SendEvent(string category, string action) {
            // Only category and action are sent; no label or value is set.
            AndroidJavaObject builder = new AndroidJavaObject(PAKAGE + "HitBuilders$EventBuilder", category, action);
            m_tracker.Call("send", builder.Call<AndroidJavaObject>("build"));
        }
    }

}
