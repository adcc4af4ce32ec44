/*
 * Adapts the StartApp SDK as an interstitial-only provider, and this object doubles as the SDK's
 * load and display listener. Initializate stores a provider-level event, hands the two IDs to the
 * wrapper, calls init and, unless automatic fetch is disabled, starts a load. ShowInterstitial and
 * FetchInterstitial store the caller's event in m_event, and every later SDK callback reports to
 * whichever event was stored last. m_available is set by a received ad and cleared by a display or
 * a failed load. m_finished carries a click from adClicked over to adHidden.
 */
using UnityEngine;

namespace Plugin {
    /// <summary>
    /// StartApp for interstitials only. The StartApp SDK reports load and display results back
    /// into this object through the listener methods below.
    /// </summary>
    [RequireComponent(typeof(Advertising))]
    public class AdvertisingStartApp : SingletonDontDestroy<AdvertisingStartApp>, IAdvertising, IAdvertisingInterstitial, StartApp.StartAppWrapper.AdEventListener, StartApp.StartAppWrapper.AdDisplayListener {

        /// <summary>
        /// actived gates Initializate; while it is false no SDK call is made, m_initializer stays
        /// false and isAvailableInterstitial always returns false.
        /// </summary>
        [Header(" * La activación del Test Mode se realiza desde la web.")]
        [Header("Configuration Advertising StartApp:")]
        public bool actived = false;
        /// <summary>
        /// While false, both Initializate and adHidden call FetchInterstitial, so an ad is
        /// requested at start and again after each close.
        /// </summary>
        public bool disabledAutomaticFetchInterstitial = false;
        /// <summary>
        /// True only between onReceiveAd and the next adDisplayed or onFailedToReceiveAd.
        /// </summary>
        private bool m_available = false;
        private bool m_initializer = false;
        /// <summary>
        /// Set by adClicked only when a listener exists; adHidden reads it and then resets it.
        /// </summary>
        private bool m_finished = false;
        public string StarteAppDeveloperId = "nnnnnnnnn";
        public string StarteAppApplicationId = "nnnnnnnnn";
        private int id = Advertising.STARTAPP;
        /// <summary>
        /// m_eventAdvertising gets only the FetchSuccess from onReceiveAd; m_event is replaced, not
        /// added to, by each non-null argument to Show or Fetch.
        /// </summary>
        private AdvertisingEvent m_eventAdvertising;
        private AdvertisingEvent m_event;
        public int Id {
            get{ return id; }
        }

        public bool Actived { 
            get{return actived;} 
            set{ actived = value;}
        }
        public bool DisabledAutomaticFetchInterstitial { 
            get{return disabledAutomaticFetchInterstitial;} 
            set{ disabledAutomaticFetchInterstitial = value;}
        }
        
        /// <summary>
        /// Shares the actived field, so disabling interstitials marks the whole provider inactive;
        /// m_initializer is not cleared, so an already initialized provider still reports
        /// availability.
        /// </summary>
        public bool EnabledInterstitial {
            get { return actived; }
            set { actived = value; }
        }
            
        /// <summary>
        /// The application and developer IDs are assigned to the wrapper before init is called.
        /// </summary>
        public void Initializate(AdvertisingEvent e) {
            m_eventAdvertising = e;
            if (actived) {
                 if(Advertising.DEBUG) Debug.Log ("AdvertisingStartApp::Initializate()");
                 StartApp.StartAppWrapper.applicatonId = StarteAppApplicationId;
                 StartApp.StartAppWrapper.developerId = StarteAppDeveloperId;
                 StartApp.StartAppWrapper.init();
                 m_initializer = true;
                 if (!disabledAutomaticFetchInterstitial) {
                    FetchInterstitial();
                }
            }
        }
        
        public bool isInitializer() {
            return m_initializer;
        }
        #region "Interstitial"
        /// <summary>
        /// A true result only means showAd was called; Opened, Finished, Skipped and Closed arrive
        /// later through the listener methods. Failed is reported synchronously only when no ad is
        /// available.
        /// </summary>
        public bool ShowInterstitial(AdvertisingEvent e = null) {
            if (e != null ) m_event = e;
            if (isAvailableInterstitial()) {
                StartApp.StartAppWrapper.showAd(this);
                return true;
            }
            if (m_event != null && m_event.CallbackResult != null) m_event.CallbackResult(new EventResult(EventTypes.Failed, this));
            return false;
        }

        /// <summary>
        /// When no ad is available this starts a load, and the outcome comes back through
        /// onReceiveAd or onFailedToReceiveAd; when one is already loaded it reports FetchSuccess
        /// at once without loading again.
        /// </summary>
        public void FetchInterstitial(AdvertisingEvent e = null) {
            if (e != null) m_event = e;
            if (!isAvailableInterstitial()) {
                StartApp.StartAppWrapper.loadAd(this);
            } else if (m_initializer && m_event != null && m_event.CallbackResult != null) {
                m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
            } 
        }

        public bool isAvailableInterstitial() {
            return m_initializer && m_available;
        }
        #endregion
        #region "Events Interstitial"
        /// <summary>
        /// Both stored events are notified, so a listener passed to Initializate and also to Show
        /// or Fetch receives FetchSuccess twice.
        /// </summary>
        public void onReceiveAd() {
            m_available = true;
            if (m_eventAdvertising != null && m_eventAdvertising.CallbackResult != null) m_eventAdvertising.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
            if (m_event != null && m_event.CallbackResult != null) m_event.CallbackResult(new EventResult(EventTypes.FetchSuccess, this));
        }

        public void onFailedToReceiveAd() {
            m_available = false;
            if (m_event != null && m_event.CallbackResult != null) m_event.CallbackResult(new EventResult(EventTypes.FetchFailed, this));
        }

        /// <summary>
        /// Called when the ad is hidden.
        /// </summary>
        public void adHidden() {
            // Example: click then close reports Finished (from adClicked), then Closed; close
            // without a click reports Skipped, then Closed. The reload is requested before these
            // results, and m_finished is reset so the next display starts unclicked.
            if (!disabledAutomaticFetchInterstitial) FetchInterstitial();
            if (m_event != null && m_event.CallbackResult != null) {
                if (!m_finished) m_event.CallbackResult(new EventResult(EventTypes.Skipped, this));
                m_event.CallbackResult(new EventResult(EventTypes.Closed, this));
            }
            m_finished =false;
        }
        
        /// <summary>
        /// Called when the ad is being displayed.
        /// </summary>
        public void adDisplayed() {
           // Clearing this on display makes a second ShowInterstitial return false until a new ad
           // is received.
           m_available = false;
            if (m_event != null && m_event.CallbackResult != null) m_event.CallbackResult(new EventResult(EventTypes.Opened, this));
        }
        
        /// <summary>
        /// Called when an ad is clicked.
        /// </summary>
        public void adClicked() {
            if(Advertising.DEBUG) Debug.Log ("AdvertisingStartApp::adClicked() > event received");
            if (m_event != null && m_event.CallbackResult != null) {
                // A click is what counts as Finished for this provider; the flag set here stops
                // adHidden from also reporting Skipped.
                m_event.CallbackResult(new EventResult(EventTypes.Finished, this));
                m_finished = true;
            }
        }

        #endregion
     }

}
