/*
 * Sends Google Analytics data behind IAnalytics, built the same way as the Flurry provider. Awake
 * creates the wrapper only when actived, and Start sends the initial screen name only if that
 * wrapper exists. Both sendEvent overloads go through Native, which creates the wrapper on demand
 * regardless of actived.
 */
using UnityEngine;

namespace Plugin {

    public class AnalyticsGoogle : SingletonDontDestroy<AnalyticsGoogle> , IAnalytics {

        [Header("Configuration Google Analytics:")]
        public bool actived = false;
        private AnalyticsGoogleWrappers analyticsGoogleWrappers = null;
        public string id = "XX-nnnnnnnn-nn";
        [Header("Configuration view initial:")]
        public bool sendViewInitial = true;
        public string nameViewInitial = "Home Screen";

        public bool Actived {
            get{return actived;} 
            set{ actived = value;}
        }

        public override void Awake() {
            base.Awake();
            if (actived) analyticsGoogleWrappers = new AnalyticsGoogleWrappers(id);
        }

        void Start() {
            if (analyticsGoogleWrappers != null && actived && sendViewInitial ) analyticsGoogleWrappers.SendScreenName (nameViewInitial);
        }

        public void sendEvent(string eventName) {
             // The one-argument overload sends a screen view named eventName, not an event.
             Native.SendScreenName (eventName);
        }

        public void  sendEvent(string category, string action) {
             Native.SendEvent(category, action);
        }

        public AnalyticsGoogleWrappers Native {
            // Creates the wrapper on first use from the current id.
            get{if (analyticsGoogleWrappers == null)analyticsGoogleWrappers = new AnalyticsGoogleWrappers(id); return analyticsGoogleWrappers;} 
        }

     }

}
