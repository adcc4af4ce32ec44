/*
 * Sends Flurry analytics behind IAnalytics. Awake creates the wrapper only when actived, and Start
 * logs the initial view only if that wrapper exists and sendViewInitial is set. Both sendEvent
 * overloads go through Native, which creates the wrapper on demand, so events are sent even when
 * actived is false.
 */
using UnityEngine;

namespace Plugin {

    public class AnalyticsFlurry : SingletonDontDestroy<AnalyticsFlurry> , IAnalytics {

        [Header("Configuration Flurry Analytics:")]
        public bool actived = false;
        private AnalyticsFlurryWrappers analyticsFlurryWrappers = null;
        public string id = "xxxxxxxxxxxxx";
        [Header("Configuration view initial:")]
        public bool sendViewInitial = true;
        public string nameViewInitial = "Home Screen";

        public bool Actived {
            get{return actived;} 
            set{ actived = value;}
        }

        public override void Awake() {
            base.Awake();
            if (actived) analyticsFlurryWrappers = new AnalyticsFlurryWrappers(id);
        }

        void Start() {
            if (analyticsFlurryWrappers != null && actived && sendViewInitial) analyticsFlurryWrappers.logEvent(nameViewInitial);
        }

        public void sendEvent(string eventName) {
            Native.logEvent(eventName);
        }

        /// <summary>
        /// Category and action are forwarded to logEventeParams as the event name and its
        /// parameter.
        /// </summary>
        public void  sendEvent(string category, string action) {
            Native.logEventeParams(category, action);
        }

        public AnalyticsFlurryWrappers Native {
            // Builds the wrapper on first use from the current id, whether or not actived is set.
            get{if (analyticsFlurryWrappers == null)analyticsFlurryWrappers = new AnalyticsFlurryWrappers(id); return analyticsFlurryWrappers;} 
        }
     }

}
