/*
 * Adapts Vungle as a video-only provider. Initializate calls Vungle.init and subscribes four SDK
 * events, each of which forwards to the last caller event stored by ShowVideo or FetchVideo.
 * FetchVideo never starts a load; it only reports FetchSuccess when Vungle already has an ad, and
 * otherwise readiness arrives later through onCachedAdAvailableEvent. Automatic fetch always reads
 * as disabled.
 */
using UnityEngine;

namespace Plugin {

    [RequireComponent(typeof(Advertising))]
    public class AdvertisingVungle : SingletonDontDestroy<AdvertisingVungle>, IAdvertising, IAdvertisingVideo {

        [Header(" * La activación del Test Mode se realiza desde la web.")]
        [Header("Configuration Advertising Vungle:")]
        public bool actived = false;
        private bool m_initializer = false;
        public string VungleId = "xxxxxxxxxxxxxxxxxxxxxxxx";
        private int id = Advertising.VUNGLE;
        private AdvertisingEvent m_eventAdvertising;
        private AdvertisingEvent m_event;


        public int Id {
            get{ return id; }
        }

        public bool Actived {
            get{return actived;} 
            set{ actived = value;}
        }
        /// <summary>
        /// Always true, and the setter ignores its value.
        /// </summary>
        public bool DisabledAutomaticFetchVideo { 
            get{return true;} 
            set{}
        }
        /// <summary>
        /// Aliases actived, so disabling video marks the whole provider inactive.
        /// </summary>
        public bool EnabledVideo {
            get { return actived; }
            set { actived = value; }
        }
        
        public void Initializate(AdvertisingEvent e) {
            m_eventAdvertising = e;
            if (actived) {
                if(Advertising.DEBUG) Debug.Log("AdvertisingVungle::Initializate()");
                Vungle.init(VungleId, string.Empty, string.Empty);
                // Handlers are added on every Initializate call with actived set, so a second call
                // would subscribe them again and every callback would report twice.
                Vungle.onAdEndedEvent += onAdEndedEvent;
                Vungle.onAdStartedEvent += onAdStartedEvent;
                Vungle.onCachedAdAvailableEvent += onCachedAdAvailableEvent;
                Vungle.onAdViewedEvent += onAdViewedEvent;
                m_initializer = true;
            }
        }
        
        public bool isInitializer() {
            return m_initializer;
        }
        #region "Events Video"
        public bool ShowVideo(AdvertisingEvent e = null) {
            if (e != null ) m_event = e;
            if (isAvailableVideo()) {
                // The account string is fetched through JNI on each play.
                Vungle.playAd ( false , Utility.Account.getGoogleAccount() , 6);
                return true;
            }
            if (m_event != null && m_event.CallbackResult != null) m_event.CallbackResult(new EventResult(EventTypes.Failed, this));
            return false;
        }

        public void FetchVideo(AdvertisingEvent e = null) {
            if (e != null) m_event = e;
            if (m_initializer && m_event != null && m_event.CallbackResult != null && isAvailableVideo()) m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
        }

        public bool isAvailableVideo() {
            return m_initializer && Vungle.isAdvertAvailable();
        }

        public void onAdStartedEvent() {
            if (m_event != null && m_event.CallbackResult != null) m_event.CallbackResult(new EventResult(EventTypes.Opened, this));
		}
		
		public void onAdEndedEvent() {
			if (m_event != null && m_event.CallbackResult != null) m_event.CallbackResult(new EventResult(EventTypes.Closed, this));
		}
		
		/// <summary>
		/// Reports FetchSuccess to the last stored event even when no fetch was requested.
		/// </summary>
		public void onCachedAdAvailableEvent() {
			if (m_event != null && m_event.CallbackResult != null) m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
		}
		
		/// <summary>
		/// Example: init 30 and total 30 reports Finished; init 12 and total 30 reports Skipped.
		/// </summary>
		public void onAdViewedEvent(double init , double total) {
            if (m_event != null && m_event.CallbackResult != null) {
                if (init >= total) {
                     m_event.CallbackResult(new EventResult(EventTypes.Finished, this));
                } else {
                     m_event.CallbackResult(new EventResult(EventTypes.Skipped, this));
                }
            }
        }
        #endregion
     }

}
