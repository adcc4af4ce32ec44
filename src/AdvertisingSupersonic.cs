/*
 * Adapts Supersonic for two independent uses: ad initialization gated by actived, and a one-time
 * install tracking gated by a Tracking draw. Initializate starts the agent and initializes
 * interstitials. InitializateTracking asks Tracking whether this install is selected and, if so,
 * starts the agent, reports the app start, calls the wrapper and sends a web request whose results
 * are only logged. TrackingCode is what Tracking uses to keep this provider's record apart from
 * others.
 */
using UnityEngine;

namespace Plugin {
    
    [RequireComponent(typeof(Advertising))]
    public class AdvertisingSupersonic : SingletonDontDestroy<AdvertisingSupersonic>, IAdvertising, IAdvertisingTracking {

        [Header(" * Supersonic se activa según el WebService.")]
        [Header("Configuration Advertising Supersonic:")]
        protected bool actived;
        private bool m_initializer;
        public string SupersonicUserId = "xxxxxxxxxxxxxxxxxxxxxxxx";
        public string SupersonicAppKey = "xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx";
        private int id = Advertising.SUPERSONIC;
        private AdvertisingEvent m_eventAdvertising;
        private AdvertisingEvent m_event;
        public int Id {
            get{ return id; }
        }
        public string TrackingCode { 
            // This is part of the PlayerPrefs key Tracking uses to remember this install's draw.
            // Changing it makes every device eligible again.
            get{ return "SS2"; }
        }

        public bool Actived {
            get{return actived;} 
            set{ actived = value;}
        }

        public void Initializate(AdvertisingEvent e) {
            m_eventAdvertising = e;
            if (actived) {
                if(Advertising.DEBUG) Debug.Log ("AdvertisingSupersonic::Initializate()");
                Supersonic.Agent.start();
                Supersonic.Agent.initInterstitial(SupersonicAppKey, SupersonicUserId);
                m_initializer = true;
            }
        }

        /// <summary>
        /// Does not check actived or m_initializer, so tracking can run with ads off; if both
        /// methods run, Supersonic.Agent.start is called in each.
        /// </summary>
        public void InitializateTracking(Tracking tracking) {
            bool isTracking = tracking.IsTracking(this);
            if(Advertising.DEBUG) Debug.Log ("AdvertisingSupersonic::InitializateTracking() < reult: "+isTracking);
            if (isTracking) {
                Supersonic.Agent.start();
                Supersonic.Agent.reportAppStarted();
                SupersonicWrapper.Traking();
                // Tracking has already saved this install's mark before this request, so a failed
                // request is only logged and the tracking is not attempted again on later
                // launches.
                RequestInitializateTracking request = new RequestInitializateTracking(new RequestListener(RequestSucces,RequestFailed));
                request.execute();
            }
        }
        
        public bool isInitializer() {
            return m_initializer;
        }

        protected void RequestSucces(string json) {
            if(Advertising.DEBUG) Debug.Log("WebService::RequestSupersonicSucces() > "+json);
        }

        protected void RequestFailed(int code) {
             if(Advertising.DEBUG) Debug.Log("WebService::RequestSupersonicFailed() > http web service error : "+code);
        }
     }

}
