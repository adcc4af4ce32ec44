using UnityEngine;

namespace Plugin {

    /// <summary>
    /// Front over Flurry's com.flurry.android.FlurryAgent, started with the API key.
    /// </summary>
    public class AnalyticsFlurryWrappers {
        private static readonly string CLASS = "com.flurry.android.FlurryAgent";
        private AndroidJavaClass m_flurryAgent;

        public AnalyticsFlurryWrappers(string id) {
            m_flurryAgent = new AndroidJavaClass(CLASS);
            m_flurryAgent.CallStatic("init", Plugin.Instance.ActivityContext, id);
        }

        public void logEvent(string name) {
            m_flurryAgent.CallStatic("logEvent", name);
        }

        /// <summary>
        /// The category is the event, the action its one parameter.
        /// </summary>
        public void logEventeParams(string category, string action) {
            AndroidJavaObject parameters = new AndroidJavaObject("java.util.HashMap");
            parameters.Call<AndroidJavaObject>("put", "action", action);
            m_flurryAgent.CallStatic("logEvent", category, parameters);
        }
    }

}
